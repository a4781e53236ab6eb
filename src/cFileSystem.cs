/*
 * Fills DataTables for a file browser grid, either from a directory on disk or from an XML item
 * list, and also sorts, deletes and generates thumbnails for those entries. Both loaders create
 * the same seven columns, so one grid can bind to either result. The disk loader adds a ".."
 * parent row first, then folders, then files, choosing each file's icon by extension and view
 * mode. In thumbnail view, images whose extension is listed in the ImageCollectionExt app setting
 * get a JPEG no larger than 120x120, cached under the user's thumbs directory in a folder tree
 * mirroring the user's files directory.
 */
using System;
using System.Data;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zallania.WebOS.Core;

public class cFileSystem
{
	/// <summary>
	/// DISPLAY_DETAIL picks 16x16 type icons and the other two pick 32x32; only DISPLAY_THUMBNAILS
	/// replaces image icons with generated thumbnails.
	/// </summary>
	public enum GRIDVIEW_TYPE
	{
		DISPLAY_DETAIL,
		DISPLAY_ICONS,
		DISPLAY_THUMBNAILS
	}

	public cFileSystem()
	{ }

	// Get a list of files in a specific path
	// Charge a DataTable with files content
	public DataTable GetFilesFromFileSystem(String pStrPath, Page pContainer, GRIDVIEW_TYPE pGridViewType, String pStrUserDataPath, System.Configuration.SettingsPropertyValueCollection pProfilePropertyValues, ref int pIntFileCount)
	{
		// An empty path returns the table with its columns and no rows. pIntFileCount is written
		// only when the directory holds at least one file; otherwise the caller's value is left
		// unchanged.
		DataTable dtFiles = new DataTable();
		dtFiles.TableName = "Files";
		dtFiles.Columns.Add("Checkbox");
		dtFiles.Columns.Add("Icon");
		dtFiles.Columns.Add("Name");
		dtFiles.Columns.Add("Size");
		dtFiles.Columns.Add("Creation");
		dtFiles.Columns.Add("DestAbsPath");
		dtFiles.Columns.Add("Spacer");

		if (!String.IsNullOrEmpty(pStrPath))
		{
			// One trailing separator is removed so that GetParent returns the real parent; for
			// example C:\a\b\ becomes C:\a\b, whose parent is C:\a.
			if (pStrPath.EndsWith("\\") || pStrPath.EndsWith("/"))
				pStrPath = pStrPath.Substring(0, pStrPath.Length - 1);

			//First, add a parent folder link
			DirectoryInfo diParent = System.IO.Directory.GetParent(pStrPath);
			// At a drive root GetParent returns null, so the ".." row points back to the same
			// path.
			String strParentPath = (diParent != null) ? diParent.FullName : pStrPath;
			DataRow drParent = dtFiles.NewRow();
			// Specific icon for parent folder is hard fixed
			drParent["Icon"] = "~/inc/images/icons/filetype/16x16/folder.png";
			// Name of the parent folder is hard fixed
			drParent["Name"] = "..";
			// We must obtain the parent file system directory to get the link
			drParent["DestAbsPath"] = strParentPath;
			dtFiles.Rows.Add(drParent);

			// Get a list of folders
			Hashtable systemDirectoryList = this.GetSystemDirectoryList();
			// GetDirectories throws for a path that does not exist, so that exception leaves the
			// method after the parent row has been built.
			string[] folders = Directory.GetDirectories(pStrPath);
			if (folders != null && (folders.Length > 0))
			{
				foreach (string folder in folders)
				{
					//Info
					String strName = Path.GetFileName(folder);
					String strPath = Path.GetFullPath(folder);
					
					// Folder default Icon
					String strIconFolder = "~/inc/images/icons/filetype/16x16/folder.png";
					if (!String.IsNullOrEmpty(strName))
					{
						// Hashtable string keys match case-sensitively, so only folders named
						// exactly _MYDOCUMENTS, _MYIMAGES, _MYVIDEOS or _MYMUSIC are treated as
						// special.
						if (systemDirectoryList != null && systemDirectoryList.Contains(strName))
						{
							// Specific folder, different icon
							// You can set custom name to custom directory
							String strSpecialIcon = null;
							// When the localised label is null the folder keeps its raw name and
							// the default icon; otherwise it gets a theme icon and the label
							// becomes its displayed name.
							if (systemDirectoryList[strName] != null )
							{
								switch (strName)
								{
                                    case "_MYDOCUMENTS":
										strSpecialIcon = "folder_documents.png";
										break;
									case "_MYIMAGES":
										strSpecialIcon = "folder_images.png";
										break;
									case "_MYVIDEOS":
										strSpecialIcon = "folder_videos.png";
										break;
									case "_MYMUSIC":
										strSpecialIcon = "folder_music.png";
										break;
								}
								// Only the displayed name changes; DestAbsPath below still holds
								// the real folder path on disk.
								strName = systemDirectoryList[strName].ToString();
							}
							if (!String.IsNullOrEmpty(strSpecialIcon))
							{
								// For example, theme Blue and folder _MYMUSIC give
								// ~/App_Themes/Blue/images/icons/16x16/folder_music.png.
								strIconFolder = String.Format("~/App_Themes/{0}/images/icons/16x16/{1}", pContainer.Theme, strSpecialIcon);
							}
						}
					}

					DataRow drFolder = dtFiles.NewRow();
					drFolder["Checkbox"] = false;
					drFolder["Icon"] = strIconFolder;
					drFolder["Name"] = strName;
					drFolder["DestAbsPath"] = strPath;
					dtFiles.Rows.Add(drFolder);
				}
			}

			// Get a list of files
			string[] files = Directory.GetFiles(pStrPath);
			List<String> lstKnownImageTypes = this.GetKnownImageList();
			if (files != null && (files.Length > 0))
			{
				// Counts files only; folders and the parent row are not included.
				pIntFileCount = files.Length;
				foreach (string file in files)
				{
					//Original filename
					String strName = Path.GetFileName(file);

					//Extension
					String strExt = Path.GetExtension(file).Replace(".", string.Empty);

					//Full path
					String strPath = Path.GetFullPath(file);

					//Creation Date
					DateTime dtCreation = File.GetCreationTime(file);

					//Size
					FileInfo fi = new FileInfo(file);

					//Size in KB
					long shortsizelng = (fi.Length / 1024);

					DataRow drFile = dtFiles.NewRow();
					drFile["Checkbox"] = false;
					String folderIconPath = null;
					// The result is a physical folder; GetIcon checks it for a .png named after
					// the extension and turns the folder's last segment back into a virtual icon
					// path.
					switch (pGridViewType)
					{
						case GRIDVIEW_TYPE.DISPLAY_DETAIL:
							folderIconPath = pContainer.Server.MapPath("~/inc/images/icons/filetype/16x16");
							break;
						case GRIDVIEW_TYPE.DISPLAY_ICONS:
							folderIconPath = pContainer.Server.MapPath("~/inc/images/icons/filetype/32x32");
							break;
						case GRIDVIEW_TYPE.DISPLAY_THUMBNAILS:
							folderIconPath = pContainer.Server.MapPath("~/inc/images/icons/filetype/32x32");
							break;
					}
					//get the icon file type
					drFile["Icon"] = this.GetIcon(folderIconPath, strExt.ToLower());
					// Thumbnail for image file
					if (pGridViewType.Equals( GRIDVIEW_TYPE.DISPLAY_THUMBNAILS) && lstKnownImageTypes.Contains(strExt.ToLower()))
					{
						// Only in thumbnail view and only for listed image extensions; when no
						// thumbnail path comes back, the type icon set above stays in place.
						String strThumbPath = this.CreateImageThumbnail( strPath, pContainer, pProfilePropertyValues);
						if (!String.IsNullOrEmpty(strThumbPath))
						{
						    drFile["Icon"] = strThumbPath;
						}
					}
					drFile["Name"] = strName;
					// Integer division truncates, so a 1,500-byte file shows as 1 Ko and any file
					// under 1,024 bytes shows as 0 Ko.
					drFile["Size"] = String.Format("{0} Ko", shortsizelng.ToString());
					// Short date and time formats follow the current thread culture.
					drFile["Creation"] = String.Format("{0} {1}", dtCreation.ToShortDateString(), dtCreation.ToShortTimeString());
					drFile["DestAbsPath"] = strPath;
					dtFiles.Rows.Add(drFile);
				}
			}
		}
		return dtFiles;
	}

	// Get a list of files from an xml content file
	// Charge a DataTable with files content
	public DataTable GetFilesFromXml(String pStrXmlFilePath, Page pContainer, GRIDVIEW_TYPE pGridViewType)
	{
		// Uses the same seven columns as the disk loader, but the table is named Items. Checkbox,
		// Size and Creation stay empty, and DestAbsPath holds the item's command rather than a
		// path.
		DataTable dtFiles = new DataTable();
		dtFiles.TableName = "Items";
		dtFiles.Columns.Add("Checkbox");
		dtFiles.Columns.Add("Icon");
		dtFiles.Columns.Add("Name");
		dtFiles.Columns.Add("Size");
		dtFiles.Columns.Add("Creation");
		dtFiles.Columns.Add("DestAbsPath");
		dtFiles.Columns.Add("Spacer");

		// A missing file throws; a file with no Folder/ControlPanel/Items node yields an empty
		// table.
		if (!File.Exists(pStrXmlFilePath))
		{
			throw new Exception(pStrXmlFilePath + " file not found");
		}

		//Load the xml content
		XmlDocument xml = new XmlDocument();
		xml.Load(pStrXmlFilePath);

		//get the nodes which will be display
		if (xml != null && xml.HasChildNodes && xml.SelectSingleNode("Folder/ControlPanel/Items") != null)
		{
			foreach (XmlNode xmlItem in xml.SelectNodes("Folder/ControlPanel/Items/Item"))
			{
				String strIcon = null;
				String strLabel = null;
				String strAppName = null;
				String strToolTip = null;
				String strCommand = null;

				// Get item's attributes values
				if (xmlItem.Attributes["icon"] != null)
				{
					strIcon = xmlItem.Attributes["icon"].InnerText;
				}
				if (xmlItem.Attributes["appname"] != null)
				{
					strAppName = xmlItem.Attributes["appname"].InnerText;
				}
				if (xmlItem.Attributes["title"] != null)
				{
					String strTitle = xmlItem.Attributes["title"].InnerText;
					// The title is used as a resource key; when no localised string is found, the
					// raw title is shown instead.
					strLabel = Localisation.EasyResourceManager.getString(strTitle);
					if (String.IsNullOrEmpty(strLabel))
						strLabel = strTitle;
				}
				if (xmlItem.Attributes["tooltip"] != null)
				{
					strToolTip = xmlItem.Attributes["tooltip"].InnerText;
				}

				// An explicit icon attribute is kept as it is; the app's themed icon is looked up
				// only when there is an app name and no icon.
				if (!String.IsNullOrEmpty(strAppName) && String.IsNullOrEmpty(strIcon))
				{
					String systemIconPath = null;
					switch (pGridViewType)
					{
						case GRIDVIEW_TYPE.DISPLAY_DETAIL:
							// For example, app Notes, theme Blue and detail view give
							// ~/Apps/Notes/inc/icons/App.Blue.16x16.png, which is kept only if
							// that file exists.
							systemIconPath = String.Format("~/Apps/{0}/inc/icons/App.{1}.16x16.png", strAppName, pContainer.Theme);
							break;
						case GRIDVIEW_TYPE.DISPLAY_ICONS:
							systemIconPath = String.Format("~/Apps/{0}/inc/icons/App.{1}.32x32.png", strAppName, pContainer.Theme);
							break;
					}
					if (File.Exists(pContainer.Server.MapPath(systemIconPath)))
					{
						strIcon = systemIconPath;
					}
				}

				if (xmlItem.Attributes["command"] != null)
				{
					strCommand = xmlItem.Attributes["command"].InnerText;
				}

				DataRow drItem = dtFiles.NewRow();
				drItem["Icon"] = strIcon;
				drItem["Name"] = strLabel;
				drItem["DestAbsPath"] = strCommand;
				dtFiles.Rows.Add(drItem);
			}
		}
		return dtFiles;
	}

	/*
	 * 
	 * SORT
	 * 
	 */
	public DataTable SortFiles(DataTable pDt, String pStrSortColumn, String pStrSortDirection)
	{
		// Returns the same table instance when any argument is empty or the column is unknown, and
		// a new sorted copy otherwise.
		DataTable dtReturned = pDt;
		if (dtReturned != null && (!String.IsNullOrEmpty(pStrSortColumn) && (!String.IsNullOrEmpty(pStrSortDirection))))
		{
			// Check the sort column
			if (dtReturned.Columns.Contains(pStrSortColumn))
			{
				DataView dv = new DataView(dtReturned);
				// Every column was added without a type and so holds strings; the sort compares
				// text, so "10 Ko" comes before "9 Ko" when ascending.
				dv.Sort = String.Format("{0} {1}", pStrSortColumn, pStrSortDirection);
				dtReturned = dv.ToTable();
			}
		}
		return dtReturned;
	}

	/*
	 * Delete File from system
	 * Param is absolute path
	 */
	public static Boolean DeleteFiles(ArrayList pArrFiles)
	{
		// Starts true and becomes false for any listed path that is not an existing file, but the
		// remaining paths are still processed; a null or empty list returns true.
		Boolean booSuccess = true;
		if (pArrFiles != null && pArrFiles.Count > 0)
		{
			foreach (String itrItemPath in pArrFiles)
			{
				if (File.Exists(itrItemPath))
				{
					File.Delete(itrItemPath);
				}
				else
				{
					booSuccess = false;
				}
			}
		}
		return booSuccess;
	}

	/*
	 * get list of image file type to create thumbnail
	 */ 
	public List<String> GetKnownImageList()
	{
		List<String> lstReturned = new List<String>();
		// Expects a comma-separated list such as "jpg,png"; empty entries are dropped and each
		// entry is lowercased, but spaces around commas are not trimmed and stay part of the
		// extension.
		String strImageExtensions = ConfigurationSettings.AppSettings["ImageCollectionExt"];
		if (!String.IsNullOrEmpty(strImageExtensions))
		{
			String[] arrKnownImageTypeExts = strImageExtensions.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
			if (arrKnownImageTypeExts != null && arrKnownImageTypeExts.Length > 0)
			{
				foreach (String itrString in arrKnownImageTypeExts)
				{
					if (!String.IsNullOrEmpty(itrString) && !lstReturned.Contains(itrString))
					{
						lstReturned.Add(itrString.ToLower());
					}
				}
			}
		}

		return lstReturned;
	}

	/*
	 * Create a thumbnail for a specific path image
	 * If the thumbnail already exist, we get it's path
	 */ 
	public String CreateImageThumbnail( String pStrAbsolutePath, Page pContainer, System.Configuration.SettingsPropertyValueCollection pProfilePropertyValues)
	{
		// Returns null when the path is empty, when the file lies outside the user's files
		// directory, when the image cannot be loaded, or when the thumbs folder is not under the
		// site root.
		if (String.IsNullOrEmpty(pStrAbsolutePath))
			return null;

		cUserManager usrMgr = new cUserManager(pContainer, pProfilePropertyValues);
		if (usrMgr == null)
			return null;

		String strSiteRootPath = pContainer.Server.MapPath("~").TrimEnd('/', '\\');
		String strCurrentUserThumbsDirectory = usrMgr.GetCurrentUserThumbsDirectory();
		String strCurrentUserFilesDirectory = usrMgr.GetCurrentUserFilesDirectory();
		String strCurrentUserFilesRelativeAbsPath = pContainer.Server.MapPath(strCurrentUserFilesDirectory);
		String strCurrentUserThumbsRelativeAbsPath = pContainer.Server.MapPath(strCurrentUserThumbsDirectory);

		//Create if needed the user thumbnail Directory
		if (!System.IO.Directory.Exists(strCurrentUserThumbsRelativeAbsPath))
		{
			System.IO.Directory.CreateDirectory(strCurrentUserThumbsRelativeAbsPath);
		}

		String strCurrentFileRelativeAbsPath = pStrAbsolutePath;

		String strCurrentFileRelativePath = null;
		// The part of the file path after the user files path becomes the relative path, used to
		// mirror the file's folders under the thumbs directory.
		int intPosFileLocation = strCurrentFileRelativeAbsPath.IndexOf(strCurrentUserFilesRelativeAbsPath);
		if (intPosFileLocation > -1)
		{
			strCurrentFileRelativePath = strCurrentFileRelativeAbsPath.Substring(strCurrentUserFilesRelativeAbsPath.Length);
		}
		//No thumbnail for an image outside the user's files directory
		if (strCurrentFileRelativePath == null)
			return null;

		//Create the Directory if needed
		if (!Path.GetFileName(strCurrentFileRelativeAbsPath).Equals(strCurrentFileRelativePath))
		{
			// Runs when the relative path contains folders as well as the file name, so the
			// thumbnail's subfolder exists before the image is saved.
			String strNewThumbsFolder = Path.Combine(strCurrentUserThumbsRelativeAbsPath, Path.GetDirectoryName(strCurrentFileRelativePath));
			if (!Directory.Exists(strNewThumbsFolder))
			{
				Directory.CreateDirectory(strNewThumbsFolder);
			}
		}

		//Create the thumbnail new filename
		String strNewFileDestAbsPath = Path.Combine(strCurrentUserThumbsRelativeAbsPath, strCurrentFileRelativePath);
		// Every thumbnail is stored with a .jpg extension whatever the source type, so photo.png
		// is cached as photo.jpg; an existing file at that path is reused without being
		// regenerated.
		strNewFileDestAbsPath = Path.ChangeExtension(strNewFileDestAbsPath, ".jpg");
		//Create thumbnail if needed
		if (!File.Exists(strNewFileDestAbsPath))
		{
			// The 120 by 120 box limits the longer side; CreateThumbnail keeps the aspect ratio.
			int intThumbnailWidth = 120;
			int intThumbnailHeight = 120;
			//source Path is valid
			if (!(String.IsNullOrEmpty(strCurrentFileRelativeAbsPath) || (!File.Exists(strCurrentFileRelativeAbsPath))))
			{
				Bitmap imgThumbnail = CreateThumbnail(strCurrentFileRelativeAbsPath, intThumbnailWidth, intThumbnailHeight);
				if (imgThumbnail == null)
					return null;

				imgThumbnail.Save(strNewFileDestAbsPath, System.Drawing.Imaging.ImageFormat.Jpeg);
				imgThumbnail.Dispose();
				imgThumbnail = null;
			}
		}
		String strFileRelativePath = null;
		// The virtual path is formed by cutting the site root off the thumbnail path, turning
		// backslashes into slashes and adding a leading ~.
		int intPos = strCurrentUserThumbsRelativeAbsPath.IndexOf(strSiteRootPath);
		if (intPos > -1)
		{
			strFileRelativePath = strNewFileDestAbsPath.Substring(strSiteRootPath.Length);
			strFileRelativePath = strFileRelativePath.Replace("\\", "/");
			strFileRelativePath = "~" + strFileRelativePath;
		}
		return strFileRelativePath;
	}

	// Static function to create a dynamic file thumbnail
	public static Bitmap CreateThumbnail(String lcFilename, int lnWidth, int lnHeight)
	{
		Bitmap bmpOut = null;
		try
		{
			Bitmap  loBMP = new Bitmap(lcFilename);

			decimal  lnRatio;
			int  lnNewWidth = 0;
			int  lnNewHeight = 0;

			//*** If the image is smaller than a thumbnail just return it

			if (loBMP.Width < lnWidth && loBMP.Height < lnHeight)
				return loBMP;


			// An image smaller than the box on both sides is returned as loaded, without scaling,
			// and the caller saves and disposes it. Otherwise the longer side is fitted to the
			// box: 800x600 gives ratio 0.15 and 120x90, 600x800 gives 90x120, and a square goes
			// through the else branch, so 500x500 gives 120x120.
			if (loBMP.Width > loBMP.Height)
			{
				lnRatio = (decimal) lnWidth / loBMP.Width;
				lnNewWidth = lnWidth;
				lnNewHeight = (int) (loBMP.Height * lnRatio);
			}
			else
			{
				lnRatio = (decimal)lnHeight / loBMP.Height;
				lnNewHeight = lnHeight;
				lnNewWidth = (int) (loBMP.Width * lnRatio);
			}

			bmpOut = new Bitmap(lnNewWidth,lnNewHeight);
			Graphics  g = Graphics.FromImage(bmpOut);

			g.InterpolationMode = InterpolationMode.HighQualityBicubic;

			// The white fill shows through any transparent pixels, since the result is saved as
			// JPEG, which has no alpha channel.
			g.FillRectangle(Brushes.White,0,0,lnNewWidth,lnNewHeight);
			g.DrawImage(loBMP,0,0,lnNewWidth,lnNewHeight);
			g.Dispose();

			loBMP.Dispose();
		}
		catch
		{
			// Any failure, such as an unreadable or non-image file, yields null instead of an
			// exception.
			return null;
		}

		return bmpOut;
	}

	/*
	 *  Build an icon path given an image name extension
	 *  ex "File.doc" will return the 'doc' type icon file path
	 */
	private String GetIcon(String pStrIconFolderPath, String pStrFileExt)
	{
		String icon = null;
		// For example, folder .../filetype/32x32 with extension pdf gives
		// ~/inc/images/icons/filetype/32x32/pdf.png if that file exists; otherwise the 16x16
		// tmp.png fallback is used in every view.
		if (!String.IsNullOrEmpty(pStrIconFolderPath) && File.Exists((pStrIconFolderPath + "/" + pStrFileExt + ".png")))
		{
			icon = string.Format("~/inc/images/icons/filetype/{0}/{1}.png", Path.GetFileName(pStrIconFolderPath), pStrFileExt);
		}
		else
		{
			icon = "~/inc/images/icons/filetype/16x16/tmp.png";
		}
		return icon;
	}

	// Return a list of system directories
	private Hashtable GetSystemDirectoryList()
	{
		// Keys are the folder names as they appear on disk; values are localised display labels,
		// which are null when a resource is missing.
		Hashtable htReturned = new Hashtable();
        htReturned.Add("_MYDOCUMENTS", Localisation.EasyResourceManager.getString("_MyDocuments"));
		htReturned.Add("_MYIMAGES", Localisation.EasyResourceManager.getString("_MyImages"));
		htReturned.Add("_MYVIDEOS", Localisation.EasyResourceManager.getString("_MyVideos"));
		htReturned.Add("_MYMUSIC", Localisation.EasyResourceManager.getString("_MyMusic"));
		return htReturned;
	}
}
