/*
 * A user control that wraps its own child markup in a shared dialog layout template. During OnInit
 * it loads ~/inc/Templates/UCDialog.ascx, copies its settings to it and moves its existing
 * children into the template's dialogPlaceholder. Afterward it holds only a PlaceHolder containing
 * the template. Container must be set before init.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zallania.WebOS.Core.Cts;

namespace Zallania.WebOS.UI.Window
{
    public class cDialog : System.Web.UI.UserControl
    {
        /// <summary>
        /// Only checked for null in OnInit; loading itself goes through this.Page.
        /// </summary>
        private System.Web.UI.Page _container;

        private String _strDialogTitle;
        public System.Web.UI.Page Container
        {
            get { return _container; }
            set { _container = value; }
        }

        /// <summary>
        /// These 100 by 50 defaults are what the template receives unless they are changed before
        /// OnInit.
        /// </summary>
        private int _intDialogWidth = 100;

        public int DialogWidth
        {
            get { return _intDialogWidth; }
            set { _intDialogWidth = value; }
        }

        private int _intDialogHeight = 50;

        public int DialogHeight
        {
            get { return _intDialogHeight; }
            set { _intDialogHeight = value; }
        }

        private String _strDialogID;
        public String DialogID
        {
            get { return _strDialogID; }
            set { _strDialogID = value; }
        }

        private String _strRelatedAppID;
        public String DialogRelatedAppID
        {
            get { return _strRelatedAppID; }
            set { _strRelatedAppID = value; }
        }

        public string DialogTitle
        {
            get { return _strDialogTitle; }
            set { _strDialogTitle = value; }
        }

        /// <summary>
        /// _UCdlg is the loaded template and _ph caches its placeholder for RemoveAllControls.
        /// _lstPageWebCtrl holds the children moved into the template, and _AppPlaceHolder becomes
        /// this control's only child.
        /// </summary>
        private aDialogBoxBase _UCdlg;
        private System.Web.UI.Control _ph;

        private System.Collections.Generic.List<System.Web.UI.Control> _lstPageWebCtrl;
        private System.Web.UI.WebControls.PlaceHolder _AppPlaceHolder;

        public cDialog()
        {

        }

        /// <summary>
        /// cWindowManager.AddDialogBox builds an instance this way just to store under its ID in
        /// session.
        /// </summary>
        public cDialog(String pStrDialogID)
        {
            this._strDialogID = pStrDialogID;
        }

        protected override void OnInit (EventArgs e)
        {
            base.OnInit(e);

            if (_container == null)
            {
                throw new Exception("cDialog container property must be set !!!");
            }

            Control objCtrlUCdlg = this.Page.LoadControl("~/inc/Templates/UCDialog.ascx");

            // If the loaded template is not an aDialogBoxBase, nothing is wrapped and the children
            // stay where they are.
            if (objCtrlUCdlg != null && objCtrlUCdlg is aDialogBoxBase)
            {
                _UCdlg = objCtrlUCdlg as aDialogBoxBase;

                _UCdlg.DialogID = _strDialogID;
                _UCdlg.DialogRelatedAppID = _strRelatedAppID;
                _UCdlg.DialogTitle = _strDialogTitle;
                _UCdlg.DialogHeight = _intDialogHeight;
                _UCdlg.DialogWidth = _intDialogWidth;

                // Children are copied to a list and then cleared so they can be re-parented under
                // the template's placeholder once the template is in place.
                _lstPageWebCtrl = new List<Control>();
                if (this.Controls != null && this.Controls.Count > 0)
                {
                    foreach (Control ctrl in this.Controls)
                    {
                        if (!_lstPageWebCtrl.Contains(ctrl))
                        {
                            _lstPageWebCtrl.Add(ctrl);
                        }
                    }
                    this.Controls.Clear();
                }

                _AppPlaceHolder = new PlaceHolder();

                this.Controls.Add(_AppPlaceHolder);

                _AppPlaceHolder.Controls.Add(_UCdlg);

                Control tmpPh = _UCdlg.FindControl("dialogPlaceholder");                 // chargement du placeholder du composant de layout
                // If the template has no PlaceHolder named dialogPlaceholder, the moved children
                // are not re-added and only the template renders.
                if (tmpPh != null && tmpPh is PlaceHolder)
                {
                    foreach (Control ctrl in _lstPageWebCtrl)
                    {
                        tmpPh.Controls.Add(ctrl);
                    }
                }
            }

        }

        /// <summary>
        /// Empties the template's dialogPlaceholder, dropping the content moved there in OnInit;
        /// does nothing if OnInit loaded no template.
        /// </summary>
        public void RemoveAllControls()
        {
            if (_UCdlg != null)
            {
                _ph = _UCdlg.FindControl("dialogPlaceholder");                 // chargement du placeholder du composant de layout
                if (_ph != null && _ph is System.Web.UI.WebControls.PlaceHolder)
                {
                    if (_ph.Controls.Count > 0)
                    {
                        _ph.Controls.Clear();
                    }
                }
            }
        }

    }

}
