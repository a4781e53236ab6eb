// Stand-in for ASP.NET's SqlProfileProvider, which needs SQL Server: a ProfileProvider that keeps
// each profile's serialized property values in one XML file per user under the site's
// App_Data/Profiles folder. Only the calls the profile system makes for reading and saving are
// implemented; the profile-management calls are not supported.
using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Profile;
using System.Xml;

namespace Stubs
{
    public class AppDataProfileProvider : ProfileProvider
    {
        public override string ApplicationName { get; set; }

        private static string ProfilePath(SettingsContext context)
        {
            string folder = HostingEnvironment.MapPath("~/App_Data/Profiles");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, HttpUtility.UrlEncode((string)context["UserName"]) + ".xml");
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
        {
            XmlDocument stored = new XmlDocument();
            string path = ProfilePath(context);
            if (File.Exists(path))
            {
                stored.Load(path);
            }
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in properties)
            {
                SettingsPropertyValue value = new SettingsPropertyValue(property);
                XmlElement node = stored.DocumentElement == null ? null : (XmlElement)stored.DocumentElement.SelectSingleNode("property[@name='" + property.Name + "']");
                if (node != null)
                {
                    value.SerializedValue = node.InnerText;
                    value.Deserialized = false;
                    value.IsDirty = false;
                }
                values.Add(value);
            }
            return values;
        }

        /// <summary>
        /// Unlike SqlProfileProvider, which skips the write when no value is dirty, this stub
        /// rewrites the user's whole file on every call, with every value passed in.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            XmlDocument stored = new XmlDocument();
            XmlElement root = (XmlElement)stored.AppendChild(stored.CreateElement("profile"));
            foreach (SettingsPropertyValue value in values)
            {
                XmlElement node = (XmlElement)root.AppendChild(stored.CreateElement("property"));
                node.SetAttribute("name", value.Name);
                node.InnerText = Convert.ToString(value.SerializedValue);
            }
            stored.Save(ProfilePath(context));
        }

        /// <summary>
        /// SqlProfileProvider carries out each of these management calls against its database; in
        /// this stub all of them throw NotSupportedException, so profiles cannot be deleted,
        /// counted, listed or searched through the provider.
        /// </summary>
        public override int DeleteProfiles(ProfileInfoCollection profiles) { throw new NotSupportedException(); }
        public override int DeleteProfiles(string[] usernames) { throw new NotSupportedException(); }
        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    }
}
