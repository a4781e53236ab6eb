/*
 * Holds fixed names used across the application: folders under the site root, resource subfolders
 * and icon size folders, session keys, and the file names of sounds and notification icons. Two
 * enums are passed by callers to a path helper to choose which resource set to look up and which
 * form of path to return. Nothing here is computed; each value is a readonly static string set
 * when its nested class is first used.
 */
using System;
using System.Web;
using System.Web.UI;

namespace Core.Cts
{
	public class cAppCts
	{
		// Application directories
		public sealed class AppDirectory
		{
			public static readonly String APP_THEMES 				= "App_Themes";
			public static readonly String BIN						= "Bin";
			public static readonly String APP_DATAS					= "App_Data";
			public static readonly String DIRECTORY_APPS			= "Apps";
			public static readonly String DIRECTORY_INC_USERCONTROLS= "inc/UserControls";
			public static readonly String DIRECTORY_INC_ICONS		= "inc/Icons";
		}

		// Application resources directories
		public sealed class AppResourcesDirectory
		{
			public static readonly String IMAGES		= "Images";
            public static readonly String ICONS         = "Icons";
			public static readonly String SOUNDS		= "Sounds";

			public static readonly String SMALL_ICONS	= "16x16";
			public static readonly String MEDIUM_ICONS	= "32x32";
			public static readonly String LARGE_ICONS	= "64x64";
		}

		// Path types, in case of images borwsing, this can be in call back function
		public enum PathType
		{ 
			/// <summary>
			/// Path forms a lookup can return; in the code shown, start menu icons ask for
			/// RELATIVE, and the HTML src attributes and script arguments built by the layout
			/// classes ask for RELATIVE_CLIENTSIDE.
			/// </summary>
			HTTP,
			ABSOLUTE,
			RELATIVE,
			RELATIVE_CLIENTSIDE
		};

		/// <summary>
		/// Chooses the resource set for a path lookup; the start menu asks for MEDIUM_ICONS and
		/// both layout classes ask for IMAGES.
		/// </summary>
		public enum ResourcesType
		{
			IMAGES,
			SMALL_ICONS,
			MEDIUM_ICONS,
			LARGE_ICONS,
			SOUNDS
		};

		// Application Session variables
		public sealed class AppSession
		{
			/// <summary>
			/// Each value is the key string used to index session state, not the stored data
			/// itself.
			/// </summary>
			public static readonly String USER_NAME				= "UserName";
			public static readonly String USER_UNIQUE_ID		= "UserUniqueID";
			public static readonly String USER_CULTURE			= "UserCulture";
			public static readonly String NOTIFICATION_QUEUE	= "Notification";
			public static readonly String PLAY_LOGON_SOUND		= "PlayLogonSound";
		}

		// Sounds
		public sealed class Sounds
		{
			public static readonly String NOTIFICATION	= "notification.mp3";
			public static readonly String LOGON			= "logon.mp3";
			public static readonly String RECYCLE		= "recycle.mp3";
		}

		public sealed class NotificationIcons
		{
			public static readonly String INFO		= "info.png";
			public static readonly String WARNING	= "warning.png";
			public static readonly String ALERT		= "alert.png";
		}
	}
}
