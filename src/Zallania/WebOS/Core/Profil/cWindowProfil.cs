/*
 * Describes one app window's position, size, open flag and display state as a plain get/set data
 * holder.
 */
using System;

using Zallania.WebOS.Core.Apps;

namespace Zallania.WebOS.Core.Profil
{
    /// <summary>
    /// A helper class to manage an open window properties.
    /// WindowStatus is used to desctibe what is the state of an open window in the webOS session.
    /// </summary>
    public class cWindowProfil
    {
        #region Enumerations

        /// <summary>
        /// NORMAL is 0, the value an unset WindowStatus field holds, so a window built with the
        /// empty constructor reads as NORMAL.
        /// </summary>
        public enum WindowStatus
        {
            NORMAL = 0,
            MAXIMIZED = 1,
            MINIMIZED = 2
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Null until set, because unlike most string fields in these files it has no String.Empty
        /// initialiser.
        /// </summary>
        string _strWindowAppName;
        bool _booIsWindowOpened;
        /// <summary>
        /// Position and size are stored as given; negative or zero values are not rejected, and no
        /// unit is applied here.
        /// </summary>
        int _intWindowPosX;
        int _intWindowPosY;
        int _intWindowWidth;
        int _intWindowHeight;
        WindowStatus _WindowDisplayStatus;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field at its type default: a null name, closed, all coordinates 0 and
        /// NORMAL status.
        /// </summary>
        public cWindowProfil() { }

        /// <summary>
        /// Sets every field at once, in the same order as the properties; no argument is checked.
        /// </summary>
        public cWindowProfil(String pStrAppName, bool pBooIsOpened, int pIntPosX, int pIntPosY, int pIntWidth, int pIntHeight, WindowStatus pWindowStatus)
        {
            _strWindowAppName = pStrAppName;
            _booIsWindowOpened = pBooIsOpened;
            _intWindowPosX = pIntPosX;
            _intWindowPosY = pIntPosY;
            _intWindowWidth = pIntWidth;
            _intWindowHeight = pIntHeight;
            _WindowDisplayStatus = pWindowStatus;
        }

        #endregion

        #region Properties

        public String WindowAppName
        {
            get { return _strWindowAppName; }
            set { _strWindowAppName = value; }
        }

        public bool IsWindowOpened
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
        #endregion
    }
}
