/*
 * Tracks the windows and dialogs open in a user session and turns client postback commands into
 * changes to those sets or to profile settings. Both Hashtables are read from session in the
 * constructor and written back after each addition or removal, so the next request's manager
 * starts from the same sets. HandlePostBack parses bracketed commands such as RegisterWindow[...]
 * and WriteWindowProfile[...]. LoadWindowControl and LoadDialogBoxControl then turn each stored ID
 * into a user control, loaded from Apps/ID/ID.ascx or inc/Templates/Dialogs/template.ascx, and add
 * it to the page.
 */
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zallania.WebOS.Core.Cts;
using Zallania.WebOS.Core.Profil;

using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using Zallania.WebOS.Core.System;
using Zallania.WebOS.Core.Apps;
using System.Collections.Specialized;

namespace Zallania.WebOS.UI.Window
{
    public class cWindowManager : System.Web.UI.WebControls.WebControl
    {
        private System.Web.UI.Page _container;

        /// <summary>
        /// Keys are window or dialog IDs. Values are cWindow or cDialog objects holding per-entry
        /// data such as parameters and titles.
        /// </summary>
        private System.Collections.Hashtable _htbWindowCollection = new System.Collections.Hashtable();
        private System.Collections.Hashtable _htbDialogBoxCollection = new System.Collections.Hashtable();

        /// <summary>
        /// Reuses tables already in session; when none exist, the empty field tables are used and
        /// only reach session on their first change.
        /// </summary>
        public cWindowManager(System.Web.UI.Page container)
        {
            _container = container;
            if (_container.Session != null)
            {
                if (_container.Session[cAppCts.AppSession.SESSION_OPENED_WINDOWS] != null)
                {
                    _htbWindowCollection = (System.Collections.Hashtable)_container.Session[cAppCts.AppSession.SESSION_OPENED_WINDOWS];
                }
                if (_container.Session[cAppCts.AppSession.SESSION_OPENED_DIALOGS] != null)
                {
                    _htbDialogBoxCollection = (System.Collections.Hashtable)_container.Session[cAppCts.AppSession.SESSION_OPENED_DIALOGS];
                }
            }
        }


        /// <summary>
        /// Permet d'ajouter une fenetre à l'environnement du système.
        /// </summary>
        /// <param name="pStrID">Identifiant de la fenetre à instancier</param>
        /// <returns>true si la fenetre a bien été ajoutée.</returns>
        public bool AddWindow(string pStrID)
        {
            // Rejects empty names, names with invalid file-name characters and "." or "..",
            // because the ID later becomes a folder and file name under Apps/.
            if (!IsSinglePathSegment(pStrID))
            {
                return false;
            }

            cWindow newCWindowInstance = new cWindow(pStrID);

            // An ID that is already open stays unchanged and returns false; session is written
            // only when something was added.
            if (!_htbWindowCollection.Contains(pStrID))
            {
                _htbWindowCollection.Add(pStrID, newCWindowInstance);
                _container.Session[cAppCts.AppSession.SESSION_OPENED_WINDOWS] = _htbWindowCollection;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Same as AddWindow(string) but also attaches a parameter list. For an ID that is already
        /// open, it replaces that window's parameters, even with null, yet still returns false.
        /// That replacement is made on the stored object without the explicit session write used
        /// for additions.
        /// </summary>
        public bool AddWindow(string pStrID, List<string> pLstParameters)
        {
            if (!IsSinglePathSegment(pStrID))
            {
                return false;
            }

            cWindow newCWindowInstance = new cWindow(pStrID);

            // A null list leaves the new cWindow's default parameters in place.
            if (pLstParameters != null)
            {
                newCWindowInstance.WindowParameters = pLstParameters;
            }

            if (!_htbWindowCollection.Contains(pStrID))
            {
                _htbWindowCollection.Add(pStrID, newCWindowInstance);
                _container.Session[cAppCts.AppSession.SESSION_OPENED_WINDOWS] = _htbWindowCollection;
                return true;
            }
            else
            {
                ((cWindow)_htbWindowCollection[pStrID]).WindowParameters = pLstParameters;
            }

            return false;
        }

        /// <summary>
        /// pStrID must not be null, because Hashtable.Contains throws on a null key; an unknown ID
        /// returns false.
        /// </summary>
        public bool RemoveWindow(string pStrID)
        {
            if (_htbWindowCollection.Contains(pStrID))
            {
                _htbWindowCollection.Remove(pStrID);
                _container.Session[cAppCts.AppSession.SESSION_OPENED_WINDOWS] = _htbWindowCollection;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the title of an open window and re-saves the table. An empty title keeps the old
        /// one, but true is still returned whenever the ID is open; false means the ID is empty or
        /// not open.
        /// </summary>
        public bool UpdateWindowInstanceInfos(string pStrID, string pStrWindowTitle)
        {
            if (!String.IsNullOrEmpty(pStrID))
            {
                if (_htbWindowCollection.Contains(pStrID))
                {
                    cWindow windowInstance = ((cWindow)_htbWindowCollection[pStrID]);
                    if (windowInstance != null)
                    {
                        if (!String.IsNullOrEmpty(pStrWindowTitle))
                        {
                            windowInstance.WindowTitle = pStrWindowTitle;
                        }
                    }

                    _container.Session[cAppCts.AppSession.SESSION_OPENED_WINDOWS] = _htbWindowCollection;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// These read straight from session, so they return null before the first window or dialog
        /// is added, rather than the empty tables held in the fields.
        /// </summary>
        public Hashtable GetAllWindows()
        {
            return (Hashtable)_container.Session[cAppCts.AppSession.SESSION_OPENED_WINDOWS];
        }

        public Hashtable GetAllDialogs()
        {
            return (Hashtable)_container.Session[cAppCts.AppSession.SESSION_OPENED_DIALOGS];
        }



        /// <summary>
        /// Dispatches a client postback. When the target is "ctl00_UpdatePanel1", the argument's
        /// prefix picks the command; for any other target, the bracketed text is added as a window
        /// with no parameters. The payload runs from the first [ to the first ]. SPValueColl is the
        /// profile property collection that the two Write...Profile commands update.
        /// </summary>
        public void HandlePostBack(String pStrEventTarget, String pStrEventArgs, SettingsPropertyValueCollection SPValueColl)
        {
            // A null target or argument means there is no usable command, so nothing happens.
            if (pStrEventTarget == null || pStrEventArgs == null)
            {
                return;
            }
            if (pStrEventTarget.Equals("ctl00_UpdatePanel1"))
            {
                if (pStrEventArgs.StartsWith("RegisterWindow["))
                {
                    int startPos = pStrEventArgs.IndexOf("[");
                    int endPos = pStrEventArgs.IndexOf("]");

                    if ((startPos > -1) && (endPos > -1))
                    {
                        // The length endPos - 1 - startPos keeps only what lies between the
                        // brackets. For "RegisterWindow[Notes(a,b)]", start is 14 and end is 25,
                        // so 10 characters are taken: "Notes(a,b)".
                        String identifiedWindowId = pStrEventArgs.Substring(startPos + 1, endPos - 1 - startPos);

                        String formatedWindowID = null;
                        String windowParam = null;

                        List<String> windowParamList = null;

                        // Optional parameters follow the ID in parentheses; the ID is everything
                        // before the "(".
                        int permParamStart = identifiedWindowId.IndexOf("(");
                        int permParamEnd = identifiedWindowId.IndexOf(")");


                        if ((permParamStart > -1) && (permParamEnd > -1))
                        {
                            formatedWindowID = identifiedWindowId.Substring(0, permParamStart);
                            windowParam = identifiedWindowId.Substring(permParamStart + 1, permParamEnd - 1 - permParamStart);
                            if (!String.IsNullOrEmpty(windowParam))
                            {
                                // Empty entries are dropped and duplicates keep their first
                                // occurrence, so "a,,b,a" becomes [a, b]. An empty "()" passes a
                                // null list.
                                String[] windowParamArr = windowParam.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                                if (windowParamArr != null && windowParamArr.Length > 0)
                                {
                                    windowParamList = new List<String>();
                                    foreach (String windowParamIdx in windowParamArr)
                                    {
                                        if (!windowParamList.Contains(windowParamIdx))
                                        {
                                            windowParamList.Add(windowParamIdx);
                                        }
                                    }
                                }
                            }
                            // Uses the overload that also refreshes the parameters of a window
                            // that is already open.
                            AddWindow(formatedWindowID, windowParamList);
                        }
                        else
                        {
                            formatedWindowID = identifiedWindowId;
                            AddWindow(formatedWindowID);
                        }
                    }
                }
                else if (pStrEventArgs.StartsWith("UnregisterWindow["))
                {
                    int startPos = pStrEventArgs.IndexOf("[");
                    int endPos = pStrEventArgs.IndexOf("]");

                    if ((startPos > -1) && (endPos > -1))
                    {
                        String identifiedWindowId = pStrEventArgs.Substring(startPos + 1, endPos - 1 - startPos);
                        // Queues client-side unloading of the app's scripts, then drops the
                        // window; the scripts are unloaded even if the ID was not registered.
                        UnregisterAppCustomScripts(identifiedWindowId);
                        RemoveWindow(identifiedWindowId);
                    }
                }
                else if (pStrEventArgs.StartsWith("WriteWindowProfile["))
                {
                    int startPos = pStrEventArgs.IndexOf("[");
                    int endPos = pStrEventArgs.IndexOf("]");
                    if ((startPos > -1) && (endPos > -1))
                    {
                        // The payload is the comma list id,opened,top,left,width,height,maximized.
                        // Any "(...)" after the ID is cut out, so "Notes(x),1,10,20,640,480,0"
                        // becomes "Notes,1,10,20,640,480,0".
                        String windowPermInfos = pStrEventArgs.Substring(startPos + 1, endPos - 1 - startPos);
                        int permParamStart = windowPermInfos.IndexOf("(");
                        int permParamEnd = windowPermInfos.IndexOf(")");
                        if ((permParamStart > -1) && (permParamEnd > -1))
                        {
                            String formatedWindowID = windowPermInfos.Substring(0, permParamStart);
                            String windowParam = windowPermInfos.Substring(permParamEnd + 1, windowPermInfos.Length - (permParamEnd + 1));
                            windowPermInfos = formatedWindowID + windowParam;
                        }
                        if (!String.IsNullOrEmpty(windowPermInfos))
                        {
                            String[] windowInfos = windowPermInfos.Split(',');
                            String strWindowID = null;
                            // These defaults fill in any missing trailing fields: open, at 0,0,
                            // 640 by 480, normal state.
                            Boolean booIsOpened = true;
                            String strPositionTop = "0";
                            String strPositionLeft = "0";
                            String strWidth = "640";
                            String strHeight = "480";
                            cWindowProfil.WindowStatus enumPermStatus = cWindowProfil.WindowStatus.NORMAL;

                            if (windowInfos != null && windowInfos.Length > 0)
                            {
                                if (windowInfos.Length > 0)
                                {
                                    strWindowID = windowInfos[0];
                                }
                                if (windowInfos.Length > 1)
                                {
                                    String strWindowOpenedInfos = windowInfos[1];
                                    // Only the exact text "0" marks the window closed; any other
                                    // value keeps it open.
                                    if (!String.IsNullOrEmpty(strWindowOpenedInfos) && strWindowOpenedInfos.Equals("0"))
                                    {
                                        booIsOpened = false;
                                    }
                                }
                                if (windowInfos.Length > 2)
                                {
                                    strPositionTop = windowInfos[2];
                                }
                                if (windowInfos.Length > 3)
                                {
                                    strPositionLeft = windowInfos[3];
                                }
                                if (windowInfos.Length > 4)
                                {
                                    strWidth = windowInfos[4];
                                }
                                if (windowInfos.Length > 5)
                                {
                                    strHeight = windowInfos[5];
                                }
                                if (windowInfos.Length > 6)
                                {
                                    String strPermStatus = windowInfos[6];
                                    // Only "1" means maximized; any other value stays NORMAL.
                                    if (!String.IsNullOrEmpty(strPermStatus) && strPermStatus.Equals("1"))
                                    {
                                        enumPermStatus = cWindowProfil.WindowStatus.MAXIMIZED;
                                    }
                                }
                                if (!String.IsNullOrEmpty(strWindowID))
                                {
                                    int intPositionTop = -1;
                                    int intPositionLeft = -1;
                                    int intWidth = -1;
                                    int intHeight = -1;
                                    // The profile is stored only if top and left parse as
                                    // non-negative integers and width and height as positive ones.
                                    // Any failure skips the write silently, so
                                    // "Notes,1,-5,20,640,480" stores nothing.
                                    if (int.TryParse(strPositionTop, out intPositionTop) && intPositionTop >= 0)
                                    {
                                        if (int.TryParse(strPositionLeft, out intPositionLeft) && intPositionLeft >= 0)
                                        {
                                            if (int.TryParse(strWidth, out intWidth) && intWidth > 0)
                                            {
                                                if (int.TryParse(strHeight, out intHeight) && intHeight > 0)
                                                {
                                                    cWindowProfil newWindowProfil = new cWindowProfil(strWindowID, booIsOpened, intPositionTop, intPositionLeft, intWidth, intHeight, enumPermStatus);

                                                    cProfilManager.StoreWindowProfil(newWindowProfil, SPValueColl);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (pStrEventArgs.StartsWith("WriteIconProfile["))
                {
                    int startPos = pStrEventArgs.IndexOf("[");
                    int endPos = pStrEventArgs.IndexOf("]");
                    if ((startPos > -1) && (endPos > -1))
                    {
                        // The payload is id,top,left, with any "(...)" after the ID removed as in
                        // WriteWindowProfile. It is stored as "id|top|left", so "Notes,10,20"
                        // becomes "Notes|10|20"; missing fields come out empty because
                        // String.Format writes null as nothing.
                        String iconIdAndPosition = pStrEventArgs.Substring(startPos + 1, endPos - 1 - startPos);
                        int permParamStart = iconIdAndPosition.IndexOf("(");
                        int permParamEnd = iconIdAndPosition.IndexOf(")");
                        if ((permParamStart > -1) && (permParamEnd > -1))
                        {
                            String formatedWindowID = iconIdAndPosition.Substring(0, permParamStart);
                            String windowParam = iconIdAndPosition.Substring(permParamEnd + 1, iconIdAndPosition.Length - (permParamEnd + 1));
                            iconIdAndPosition = formatedWindowID + windowParam;
                        }
                        if (!String.IsNullOrEmpty(iconIdAndPosition))
                        {
                            String[] iconInfos = iconIdAndPosition.Split(',');
                            String strWindowID = null;
                            String strPositionTop = null;
                            String strPositionLeft = null;

                            if (iconInfos != null && iconInfos.Length > 0)
                            {
                                strWindowID = iconInfos[0];
                                if (iconInfos.Length > 1)
                                {
                                    strPositionTop = iconInfos[1];
                                }
                                if (iconInfos.Length > 2)
                                {
                                    strPositionLeft = iconInfos[2];
                                }

                                String formatedIconInfos = String.Format("{0}|{1}|{2}", strWindowID, strPositionTop, strPositionLeft);

                                if (SPValueColl != null && SPValueColl.Count > 0)
                                {
                                    // The AppDesktopIconProfile property holds one "id|top|left"
                                    // string per icon; a null value is treated as an empty
                                    // collection.
                                    SettingsPropertyValue val = SPValueColl["AppDesktopIconProfile"];
                                    StringCollection colSP = (System.Collections.Specialized.StringCollection)val.PropertyValue ?? new StringCollection();
                                    if (colSP != null)
                                    {
                                        if (colSP.Count > 0)
                                        {
                                            Boolean iconFoundInProfil = false;
                                            for (int i = 0; i < colSP.Count; i++)
                                            {
                                                String strIconInfosInProfil = colSP[i];
                                                if (!String.IsNullOrEmpty(strIconInfosInProfil))
                                                {
                                                    // An entry matches when it starts with the ID
                                                    // followed by "|", so "Notes|..." matches ID Notes
                                                    // but "Notes2|..." does not. Every matching entry is
                                                    // overwritten, not just the first.
                                                    if (strIconInfosInProfil.StartsWith(strWindowID + "|"))
                                                    {
                                                        colSP[i] = formatedIconInfos;
                                                        iconFoundInProfil = true;
                                                    }
                                                }
                                            }
                                            // An icon not found in the profile is appended and the
                                            // collection is assigned back to the property.
                                            if (!iconFoundInProfil)
                                            {
                                                colSP.Add(formatedIconInfos);
                                                val.PropertyValue = colSP;
                                            }
                                        }
                                        else
                                        {
                                            // An empty collection is replaced by a new one holding
                                            // just this entry.
                                            StringCollection newCol = new StringCollection();
                                            newCol.Add(formatedIconInfos);
                                            val.PropertyValue = newCol;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                else if (pStrEventArgs.StartsWith("RegisterDialog["))
                {
                    this.RegisterDialogBox(pStrEventArgs);
                }
                else if (pStrEventArgs.StartsWith("UnregisterDialog["))
                {
                    this.UnregisterDialogBox(pStrEventArgs);
                }
            }
            else
            {
                // No prefix is checked here, so "Open[Notes]" and "X[Notes]" both add the window
                // Notes.
                int startPos = pStrEventArgs.IndexOf("[");
                int endPos = pStrEventArgs.IndexOf("]");

                if ((startPos > -1) && (endPos > -1))
                {
                    String identifiedWindowId = pStrEventArgs.Substring(startPos + 1, endPos - 1 - startPos);
                    this.AddWindow(identifiedWindowId);
                }
            }
        }



        /// <summary>
        /// Rebuilds each window stored in session as a user control from Apps/ID/ID.ascx. It copies
        /// the page, ID and stored parameters onto the control and adds it to the given
        /// placeholder, then copies the control's WindowTitle back into the session entry. Any
        /// failure, including a loaded control that is not a cWindow, is rethrown with the physical
        /// file path in its message.
        /// </summary>
        public void LoadWindowControl(ContentPlaceHolder ContentPlaceHolder1)
        {
            System.Collections.Hashtable htbPerm = GetAllWindows();
            if (htbPerm != null && htbPerm.Count > 0)
            {
                foreach (System.Collections.DictionaryEntry de in htbPerm)
                {
                    // Mapped before the try so the catch can include the path in its message.
                    String strPathFileApp = System.IO.Path.Combine(_container.Server.MapPath("Apps/" + de.Key.ToString() + "/"), de.Key.ToString() + ".ascx");
                    try
                    {
                        Control ctrlWindow = _container.LoadControl("Apps/" + de.Key.ToString() + "/" + de.Key.ToString() + ".ascx");
                        if (ctrlWindow != null)
                        {
                            cWindow newWindowInstance = (cWindow)ctrlWindow;
                            newWindowInstance.Container = _container;
                            newWindowInstance.WindowID = de.Key.ToString();
                            newWindowInstance.ID = de.Key.ToString();
                            newWindowInstance.WindowParameters = ((cWindow)de.Value).WindowParameters;

                            ContentPlaceHolder1.Controls.Add(newWindowInstance);

                            // Runs after Controls.Add, so the stored title is whatever the control
                            // holds once added; an empty title leaves the stored one unchanged.
                            UpdateWindowInstanceInfos(newWindowInstance.WindowID, newWindowInstance.WindowTitle);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error in window control creation ! " + strPathFileApp + " " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Records a dialog ID in the session table. The stored cDialog only marks the ID, because
        /// LoadDialogBoxControl loads its own control from the template. Returns false for an
        /// invalid ID or one that is already open.
        /// </summary>
        public bool AddDialogBox(String pStrDialogBoxID)
        {
            if (!IsSinglePathSegment(pStrDialogBoxID))
            {
                return false;
            }

            cDialog newCDialogInstance = new cDialog(pStrDialogBoxID);

            if (!_htbDialogBoxCollection.Contains(pStrDialogBoxID))
            {
                _htbDialogBoxCollection.Add(pStrDialogBoxID, newCDialogInstance);
                _container.Session[cAppCts.AppSession.SESSION_OPENED_DIALOGS] = _htbDialogBoxCollection;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each stored dialog ID has the form appID_templateID. The second underscore-separated
        /// part picks the template file and the first becomes DialogRelatedAppID, so "Notes_About"
        /// loads inc/Templates/Dialogs/About.ascx for app Notes. Container is set before the
        /// control is added because cDialog.OnInit throws without it.
        /// </summary>
        public void LoadDialogBoxControl(ContentPlaceHolder ContentPlaceHolder1)
        {
            System.Collections.Hashtable htbDialogBox = GetAllDialogs();
            if (htbDialogBox != null && htbDialogBox.Count > 0)
            {
                foreach (System.Collections.DictionaryEntry de in htbDialogBox)
                {
                    String formatedDialogId = de.Key.ToString();
                    String relatedAppID = formatedDialogId.Split('_')[0];
                    String dialogTemplateID = formatedDialogId.Split('_')[1];
                    String strInclDlgPath = String.Format("inc/Templates/Dialogs/{0}.ascx", dialogTemplateID);
                    String strPathDlg = _container.Server.MapPath(strInclDlgPath);

                    try
                    {
                        Control ctrlDialog = _container.LoadControl(strInclDlgPath);
                        if (ctrlDialog != null)
                        {
                            // A loaded control that is not a cDialog ends up in the catch below
                            // and is rethrown with the template path.
                            cDialog newDialogInstance = ctrlDialog as cDialog;
                            newDialogInstance.DialogRelatedAppID = relatedAppID;
                            newDialogInstance.Container = _container;
                            newDialogInstance.DialogID = formatedDialogId;

                            ContentPlaceHolder1.Controls.Add(newDialogInstance);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error in dialog control creation ! " + strPathDlg + " " + ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Removes by the full appID_templateID key and returns false when that key is absent.
        /// </summary>
        public bool RemoveDialog(String pStrDialogID)
        {
            if (_htbDialogBoxCollection.Contains(pStrDialogID))
            {
                _htbDialogBoxCollection.Remove(pStrDialogID);
                _container.Session[cAppCts.AppSession.SESSION_OPENED_DIALOGS] = _htbDialogBoxCollection;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Normalizes "app, template" or "app,template" to "app_template" and requires exactly two
        /// non-empty parts, throwing otherwise. For example, "RegisterDialog[Notes, About]" stores
        /// Notes_About, while "Notes_About_x" throws; an empty payload does nothing.
        /// </summary>
        private void RegisterDialogBox(String pStrEventArgs)
        {
            int startPos = pStrEventArgs.IndexOf("[");
            int endPos = pStrEventArgs.IndexOf("]");

            if ((startPos > -1) && (endPos > -1))
            {
                String identifiedDialogID = pStrEventArgs.Substring(startPos + 1, endPos - 1 - startPos);
                if (!String.IsNullOrEmpty(identifiedDialogID))
                {
                    identifiedDialogID = identifiedDialogID.Replace(", ", ",");
                    identifiedDialogID = identifiedDialogID.Replace(",", "_");
                    String[] identifiedDataList = identifiedDialogID.Split("_".ToCharArray());
                    if (identifiedDataList == null || identifiedDataList.Length != 2 || String.IsNullOrEmpty(identifiedDataList[0]) || String.IsNullOrEmpty(identifiedDataList[1]))
                    {
                        throw new Exception("RegisterDialog needs 2 parameters (RelatedAppID and DialogTemplateID) !!!");
                    }
                }

                if (!String.IsNullOrEmpty(identifiedDialogID))
                {
                    this.AddDialogBox(identifiedDialogID);
                }
            }
        }


        private void UnregisterDialogBox(String pStrEventArgs)
        {
            int startPos = pStrEventArgs.IndexOf("[");
            int endPos = pStrEventArgs.IndexOf("]");

            if ((startPos > -1) && (endPos > -1))
            {
                // The payload is passed unchanged, so the client must send the underscore form,
                // such as UnregisterDialog[Notes_About], not the comma form that RegisterDialog
                // accepts.
                String identifiedDialogID = pStrEventArgs.Substring(startPos + 1, endPos - 1 - startPos);
                if (!String.IsNullOrEmpty(identifiedDialogID))
                {
                    this.RemoveDialog(identifiedDialogID);
                }
            }
        }

        /// <summary>
        /// True for a non-empty name that holds no character invalid in a file name and is not "."
        /// or "..". On Windows both slash kinds are invalid file-name characters, so such a name
        /// stays a single folder or file name when put into a path.
        /// </summary>
        private static bool IsSinglePathSegment(String pStrName)
        {
            return !String.IsNullOrEmpty(pStrName)
                && pStrName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && pStrName != "."
                && pStrName != "..";
        }

        /// <summary>
        /// Queues an unload for every file directly in Apps/ID/inc/script/ and in each of its
        /// immediate subfolders; deeper levels are not visited. Paths are rebuilt app-relative with
        /// forward slashes, for example Apps/Notes/inc/script/lib/x.js. Does nothing if the ID is
        /// invalid or the folder does not exist.
        /// </summary>
        private void UnregisterAppCustomScripts(String pStrAppID)
        {
            if (IsSinglePathSegment(pStrAppID))
            {
                String strJsAppFolder = String.Format("Apps/{0}/inc/script/", pStrAppID);
                String folderPath = _container.Server.MapPath("~/" + strJsAppFolder);
                if (Directory.Exists(folderPath))
                {
                    String[] folderScripts = Directory.GetFiles(folderPath);
                    if (folderScripts != null && folderScripts.Length > 0)
                    {
                        foreach (String scriptPath in folderScripts)
                        {
                            this.UnloadScript(strJsAppFolder + Path.GetFileName(scriptPath));
                        }
                    }

                    String[] folderDirs = Directory.GetDirectories(folderPath);
                    if (folderDirs != null && folderDirs.Length > 0)
                    {
                        foreach (String subFolder in folderDirs)
                        {
                            String[] subFolderScripts = Directory.GetFiles(subFolder);
                            if (subFolderScripts != null && subFolderScripts.Length > 0)
                            {
                                foreach (String subScriptPath in subFolderScripts)
                                {
                                    // Path.GetFileName of the file's directory gives the
                                    // subfolder's own name, which is used to rebuild the relative
                                    // path.
                                    this.UnloadScript(String.Format("{0}{1}/{2}", strJsAppFolder, Path.GetFileName(Path.GetDirectoryName(subScriptPath)), Path.GetFileName(subScriptPath)));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a client call unloadScriptInclude('path') for the response; a new GUID key on
        /// each call keeps ScriptManager from merging repeated registrations.
        /// </summary>
        public void UnloadScript(String pStrJsPath)
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this._container, this._container.GetType(), Guid.NewGuid().ToString(), String.Format("unloadScriptInclude('{0}');", pStrJsPath), true);
        }

    }
}
