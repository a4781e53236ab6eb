/*
 * Builds the fixed list of supported cultures from four hard-coded cCulture entries.
 */
using System.Collections.Generic;

using Zallania.WebOS.Core.Cts;
using Zallania.WebOS.Core.Utils;

namespace Zallania.WebOS.Core.Localisation
{
    public class cCultureManager
    {
        /// <summary>
        /// Returns a list of availble cultures
        /// </summary>
        /// <returns></returns>
        public List<cCulture> GetAvailableCultures()
        {
            // Each call creates a new list with new items, so a caller's changes stay in its own
            // copy. The order is always EN, FR, ES, DE.
            List<cCulture> lstCultures = new List<cCulture>();
            // Two-letter codes such as 'EN' are the form that cResourceManager.getString expands,
            // so 'EN' becomes 'en-US'.
            cCulture enUs = new cCulture("EN", "us", "Anglais", "Etats-Unis");
            cCulture frFr = new cCulture("FR", "fr", "Français", "France");
            cCulture esEs = new cCulture("ES", "es", "Espagnol", "Espagne");
            cCulture deDe = new cCulture("DE", "de", "Allemand", "Allemagne");
            //Add available cultures.
            lstCultures.Add(enUs);
            lstCultures.Add(frFr);
            lstCultures.Add(esEs);
            lstCultures.Add(deDe);
            //Return available cultures list.
            return lstCultures;
        }
    }
}
