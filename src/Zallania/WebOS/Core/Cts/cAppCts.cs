/*
 * Groups the program's shared string constants into nested classes, plus two enums for path and
 * resource kinds. The constants are read statically. For example, cSessionManager uses the
 * AppSession names as Session keys, and PathType selects which form of path the path builders
 * return.
 */
using System;

namespace Zallania.WebOS.Core.Cts
{
	public class cAppCts
	{
		#region Constructors


		public cAppCts ()
		{
		}

		#endregion

		#region Nested Classes
		
		/// <summary>
		/// Theme identifier strings. All members here are static, so instances of this class and of
		/// the other nested classes carry no state.
		/// </summary>
		public sealed class Themes
		{
			public Themes () { }
			public static readonly String WINDOWS_VISTA = "WinVista";
			public static readonly String WINDOWS_XP = "WinXP";
			public static readonly String WINDOWS_98 = "Win98";
			public static readonly String MAC_OS_X = "MacOsX";
		}

		/// <summary>
		/// Directory names; the inc entries are relative paths written with forward slashes.
		/// </summary>
		public sealed class AppDirectory
		{
			public AppDirectory () { }
			
			public static readonly String APP_THEMES = "App_Themes";
			public static readonly String BIN = "Bin";
			public static readonly String APP_DATAS = "App_Data";
			
			public static readonly String DIRECTORY_APPS = "Apps";
			
			public static readonly String DIRECTORY_INC_USERCONTROLS = "inc/UserControls";
			public static readonly String DIRECTORY_INC_IMAGES = "inc/Images";
			
			public static readonly String DIRECTORY_INC_ICONS_FILETYPE_16x16 = "inc/Images/Icons/filetype/16x16";
			public static readonly String DIRECTORY_INC_ICONS_FILETYPE_32x32 = "inc/Images/Icons/filetype/32x32";
			
			public static readonly String DIRECTORY_INC_ICONS = "inc/icons";
			public static readonly String DIRECTORY_INC_SCRIPTS = "inc/Scripts";
			public static readonly String DIRECTORY_INC_STYLES = "inc/Styles";
		}

		public sealed class AppResourcesDirectory
		{
			public AppResourcesDirectory () { }
			
			public static readonly String IMAGES = "images";
			public static readonly String ICONS = "icons";
			public static readonly String SOUNDS = "Sounds";
			public static readonly String SMALL_ICONS = "16x16";
			public static readonly String MEDIUM_ICONS = "32x32";
			public static readonly String LARGE_ICONS = "64x64";
		}

		/// <summary>
		/// Keys into the ASP.NET Session used by cSessionManager. USER_CULTURE and USER_UNIQUE_ID
		/// are also the profile property names that cSessionManager looks up when it copies profile
		/// values into the session.
		/// </summary>
		public sealed class AppSession
		{
			public AppSession () { }
			
			public static readonly String USER_NAME = "UserName";
			public static readonly String USER_UNIQUE_ID = "UserUniqueID";
			public static readonly String USER_CULTURE = "UserCulture";
			public static readonly String NOTIFICATION_QUEUE = "Notification";
			public static readonly String PLAY_LOGON_SOUND = "PlayLogonSound";
			
			public static readonly String PAGE_SERVER_MAPPATH = "PageServerMapPath";
			public static readonly String PAGE_REQUEST_URL_SCHEME = "PageRequestUrlScheme";
			public static readonly String PAGE_REQUEST_URL_HOST = "PageRequestUrlHost";
			public static readonly String PAGE_REQUEST_APPLICATION_PATH = "PageRequestApplicationPath";
			public static readonly String PAGE_THEME = "PageTheme";
			
			public static readonly String SESSION_OPENED_WINDOWS = "currentOpenedWindows";
			public static readonly String SESSION_OPENED_DIALOGS = "currentOpenedDialogs";
		}

		public sealed class Sounds
		{
			public Sounds () { }
			public static readonly String NOTIFICATION = "notification.mp3";
			public static readonly String LOGON = "logon.mp3";
			public static readonly String RECYCLE = "recycle.mp3";
		}
		
		public sealed class NotificationIcons
		{
			public NotificationIcons () { }
			public static readonly String INFO = "info.png";
			public static readonly String WARNING = "warning.png";
			public static readonly String ALERT = "alert.png";
		}

		public sealed class UserSettingsFiles
		{			
			public UserSettingsFiles () { }
			public static readonly String USER_INSTALLED_APPS_FILTER = "AppsFilter.xml";
		}
		
		/// <summary>
		/// Selects the path form. In cUserManager, ABSOLUTE gives a server file path ending in a
		/// backslash, HTTP gives host/dir/, RELATIVE gives ~/dir/ and RELATIVE_CLIENTSIDE gives
		/// /dir/.
		/// </summary>
		public enum PathType
		{
			HTTP = 0,
			ABSOLUTE = 1,
			RELATIVE = 2,
			RELATIVE_CLIENTSIDE = 3
		}	
		
		/// <summary>
		/// The explicit numbers keep each resource kind's integer value fixed even if members are
		/// reordered.
		/// </summary>
		public enum ResourcesType
		{
			IMAGES = 0,
			SMALL_ICONS = 1,
			MEDIUM_ICONS = 2,
			LARGE_ICONS = 3,
			SOUNDS = 4
		}
		#endregion
	}
}
