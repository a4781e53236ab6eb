/*
 * Holds the saved state of one application window: the app it belongs to, whether it was open, its
 * position, size and display status. It is a plain data holder; each property reads or writes its
 * backing field directly with no validation, so zero or negative sizes and positions are kept
 * exactly as given.
 */
using System;
using System.Web;

namespace Zallania.WebOS.Core
{
	/*
	 * Window profile object
	 * Get a value to know if the window must be reopened
	 */ 
	public class cWindowProfile
	{
		private String _strWindowAppName;
		private Boolean _booIsWindowOpened;
		private int _intWindowPosX;
		private int _intWindowPosY;
		private int _intWindowWidth;
		private int _intWindowHeight;

		/// <summary>
		/// Values are fixed at 0 to 2, so a status field that is never set reads as NORMAL.
		/// </summary>
		public enum WindowStatus
		{
			NORMAL = 0,
			MAXIMIZED = 1,
			MINIMIZED = 2
		};
		private WindowStatus _WindowDisplayStatus;

		/*
		 *  
		 *                   SETTERS AND GETTERS METHODS
		 * 
		 */ 

        public String WindowAppName
		{
			get { return _strWindowAppName; }
			set { _strWindowAppName = value; }
		}
		public Boolean IsWindowOpened
		{
			get { return _booIsWindowOpened; }
			set { _booIsWindowOpened = value; }
		}
		public int WindowPosX
		{
			get { return _intWindowPosX; }
			set { _intWindowPosX = value; }
		}
		public int WindowPosY
		{
			get { return _intWindowPosY; }
			set { _intWindowPosY = value; }
		}
		public int WindowWidth
		{
			get { return _intWindowWidth; }
			set { _intWindowWidth = value; }
		}
		public int WindowHeight
		{
			get { return _intWindowHeight; }
			set { _intWindowHeight = value; }
		}
		public WindowStatus WindowDisplayStatus
		{
			get { return _WindowDisplayStatus; }
			set { _WindowDisplayStatus = value; }
		}


		/// <summary>
		/// Leaves the name null, the open flag false, every number 0 and the status NORMAL, for
		/// callers that set properties one at a time.
		/// </summary>
		public cWindowProfile()
		{ }
		public cWindowProfile(String pStrAppName,
								Boolean pBooIsOpened,
								int pIntPosX,
								int pIntPosY,
								int pIntWidth,
								int pIntHeight,
								WindowStatus pWindowStatus)
		{
			_strWindowAppName = pStrAppName;
			_booIsWindowOpened = pBooIsOpened;
			_intWindowPosX = pIntPosX;
			_intWindowPosY = pIntPosY;
			_intWindowWidth = pIntWidth;
			_intWindowHeight = pIntHeight;
			_WindowDisplayStatus = pWindowStatus;
		}

	}
}
