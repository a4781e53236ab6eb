/*
 * Represents one node of a tree: a label, an optional icon and client-side action text, and a
 * LinkButton that its user assigns. Child nodes are kept in a SortedList keyed by node ID, so they
 * enumerate in key order rather than insertion order.
 */
#region using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using System.Web.UI;
using System.Web.UI.WebControls;
#endregion

namespace Zallania.WebOS.UI.Layout
{
    /// <summary>
    /// Class to manage the WebOS Tree node class
    /// </summary>
    public class cTreeNode
    {
        #region "Attributes"

        private string _strLabel = string.Empty;
        private string _strIcon = string.Empty;
        private string _strClientSideAction = string.Empty;

        private LinkButton _linkButton = null;

        /// <summary>
        /// Keys are node IDs sorted by the default comparer, so IDs n10 and n2 enumerate with n10
        /// before n2.
        /// </summary>
        private SortedList _htbSubNodes = new SortedList(); 

        #endregion

        #region "Property"
        public string Label
        {
            get { return _strLabel; }
            set { _strLabel = value; }
        }
        public string Icon
        {
            get { return _strIcon; }
            set { _strIcon = value; }
        }
        public string ClientSideAction
        {
            get { return _strClientSideAction; }
            set { _strClientSideAction = value; }
        }
        public LinkButton linkButton
        {
            get { return _linkButton; }
            set { _linkButton = value; }
        }
        #endregion

        #region "Constructor"
        public cTreeNode(string pStrLabel)
        {
            this._strLabel = pStrLabel;
        }
        public cTreeNode(string pStrLabel, string pStrIcon)
        {
            this._strLabel = pStrLabel;
            this._strIcon = pStrIcon;
        }

        public cTreeNode(string pStrLabel, string pStrIcon, string pStrClientSideAction)
        {
            this._strLabel = pStrLabel;
            this._strIcon = pStrIcon;
            this._strClientSideAction = pStrClientSideAction;
        } 
        #endregion


        public void AddSubNode(string pStrNodeID, cTreeNode item)
        {
            // Empty or null IDs, and IDs already present, are ignored without error, so the first
            // node added under an ID stays.
            if (!String.IsNullOrEmpty(pStrNodeID) && !_htbSubNodes.Contains(pStrNodeID))
            {
                _htbSubNodes.Add(pStrNodeID, item);
            }
        }

        public SortedList GetSubNodes()
        {
            // Returns the live list, so changes the caller makes alter this node's children.
            return _htbSubNodes;
        }

        public LinkButton GetSubNodeLinkButton(string pStrNodeID)
        {
            LinkButton objRetLinkButton = null;

            // An unknown ID returns null, and so does a known child whose linkButton was never
            // set.
            if (_htbSubNodes.Contains(pStrNodeID))
            {
                objRetLinkButton = (_htbSubNodes[pStrNodeID] as cTreeNode).linkButton;
            }

            return objRetLinkButton;
        }
    }
}
