/*
 * Collects root tree nodes keyed by ID, renders them as nested HTML lists for a Web Forms page,
 * and registers a client script call that draws the rendered list. Roots are added with
 * AddRootNode and can be fetched by ID for attaching sub-nodes; BuildTreeView then produces the
 * control, which the caller places in the page and passes to RegisterTree. Only roots and their
 * direct sub-nodes are rendered, and any deeper levels stored on sub-nodes are not emitted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zallania.WebOS.UI.Layout;

namespace Zallania.WebOS.UI.UI.Layout
{
    public class cTreeViewManager
    {
        // Var
        private System.Web.UI.Page _container = null;
        /// <summary>
        /// SortedList orders entries by ID key, so BuildTreeView emits roots in key order rather
        /// than the order they were added; for example, adding IDs "b" then "a" renders "a" first.
        /// </summary>
        private SortedList _htbRootNodes = new SortedList();

        // Constructor 
        public cTreeViewManager(System.Web.UI.Page pContainer)
        {
            this._container = pContainer;
        }

        // Functions
        public void AddRootNode(string pStrNodeID, string pStrLabel)
        {
            // An ID already present is ignored, so the first node registered under it wins; the
            // other two overloads behave the same way.
            if (!this._htbRootNodes.Contains(pStrNodeID))
            {
                this._htbRootNodes.Add(pStrNodeID,new cTreeNode(pStrLabel));
            }
        }

        public void AddRootNode(string pStrNodeID, string pStrLabel, string pStrIcon)
        {
            if (!this._htbRootNodes.Contains(pStrNodeID))
            {
                this._htbRootNodes.Add(pStrNodeID, new cTreeNode(pStrLabel,pStrIcon));
            }
        }

        public void AddRootNode(string pStrNodeID, string pStrLabel, string pStrIcon,string pStrClientSideAction)
        {
            if (!this._htbRootNodes.Contains(pStrNodeID))
            {
                this._htbRootNodes.Add(pStrNodeID, new cTreeNode(pStrLabel, pStrIcon,pStrClientSideAction));
            }
        }

        public cTreeNode GetRootNodeByNodeID(string pStrNodeID)
        {
            // Returns null for a null or empty ID, an unknown ID, or a stored value that is not a
            // cTreeNode.
            if (!string.IsNullOrEmpty(pStrNodeID) && this._htbRootNodes != null && this._htbRootNodes.Count > 0 && this._htbRootNodes.Contains(pStrNodeID))
            {
                return this._htbRootNodes[pStrNodeID] as cTreeNode;
            }
            return null;
        }

        public HtmlGenericControl BuildTreeView()
        {
            // Build the html control
            HtmlGenericControl bulletList = new HtmlGenericControl(HtmlTextWriterTag.Ul.ToString());
            bulletList.Attributes.Add("class", "treeview");

            // Check if container has one root node at least
            if (this._htbRootNodes != null && this._htbRootNodes.Count > 0)
            {
                foreach (DictionaryEntry kvp in this._htbRootNodes)
                {
                    cTreeNode node = kvp.Value as cTreeNode;
                    if (node != null)
                    {
                        HtmlGenericControl htmlNode = new HtmlGenericControl(HtmlTextWriterTag.Li.ToString());

                        // The icon is added before the label so the image sits to its left, and a
                        // node with an empty label still renders as an item holding only the icon.
                        if (!String.IsNullOrEmpty(node.Icon))
                        {
                            Image nodeImage = new Image();
                            nodeImage.ImageUrl = node.Icon;
                            nodeImage.Attributes.Add("style", "margin-right:3px;vertical-align:middle");
                            htmlNode.Controls.Add(nodeImage);
                        }

                        if (!String.IsNullOrEmpty(node.Label))
                        {
                            LinkButton nodeButton = new LinkButton();
                            nodeButton.CssClass = "mouseout";
                            nodeButton.Text = node.Label;

                            if (!String.IsNullOrEmpty(node.ClientSideAction))
                            {
                                string action = node.ClientSideAction;
                                // Ensures a separator before the appended return, so
                                // "openWin('x')" becomes "openWin('x');return false;"; returning
                                // false cancels the LinkButton's postback and leaves only the
                                // client action to run.
                                if (!action.EndsWith(";"))
                                {
                                    action += ";";
                                }

                                nodeButton.OnClientClick = String.Format("{0}return false;", action);
                            }

                            htmlNode.Controls.Add(nodeButton);
                        }

                        SortedList subNodes = node.GetSubNodes();
                        if (subNodes != null && subNodes.Count > 0)
                        {
                            // Sub-nodes get their own list, without the treeview class, nested
                            // inside the root's item.
                            HtmlGenericControl subBulletList = new HtmlGenericControl(HtmlTextWriterTag.Ul.ToString());
                            foreach (DictionaryEntry subKvp in subNodes)
                            {
                                cTreeNode subNode = subKvp.Value as cTreeNode;
                                if (subNode != null)
                                {
                                    HtmlGenericControl htmlSubNode = new HtmlGenericControl(HtmlTextWriterTag.Li.ToString());
                                    // Unlike root items, each sub-node's icon and link are wrapped
                                    // in a div inside its list item.
                                    HtmlGenericControl htmlSubNodeDiv = new HtmlGenericControl(HtmlTextWriterTag.Div.ToString());

                                    if (!String.IsNullOrEmpty(subNode.Icon))
                                    {
                                        Image nodeImage = new Image();
                                        nodeImage.ImageUrl = subNode.Icon;
                                        nodeImage.Attributes.Add("style", "margin-right:3px;vertical-align:middle");
                                        htmlSubNodeDiv.Controls.Add(nodeImage);
                                    }

                                    if (!String.IsNullOrEmpty(subNode.Label))
                                    {
                                        LinkButton nodeButton = new LinkButton();
                                        nodeButton.CssClass = "mouseout";
                                        nodeButton.Text = subNode.Label;
                                        if (!String.IsNullOrEmpty(subNode.ClientSideAction))
                                        {
                                            string action = subNode.ClientSideAction;
                                            if (!action.EndsWith(";"))
                                            {
                                                action += ";";
                                            }

                                            nodeButton.OnClientClick = String.Format("{0}return false;", action);
                                        }
                                        htmlSubNodeDiv.Controls.Add(nodeButton);
                                        // Stores the rendered button on the sub-node so later code
                                        // can reach it; each build replaces it, and root nodes
                                        // never receive one.
                                        subNode.linkButton = nodeButton;
                                    }
                               
                                    htmlSubNode.Controls.Add(htmlSubNodeDiv);
                                    subBulletList.Controls.Add(htmlSubNode);
                                }
                            }
                            htmlNode.Controls.Add(subBulletList);
                        }

                        bulletList.Controls.Add(htmlNode);
                    }
                }
            }
            // With no roots, the result is an empty ul carrying only the treeview class.
            return bulletList;
        }

        public void RegisterTree(HtmlGenericControl pBulletListTree)
        {
            // Call Register Js Script
            if (pBulletListTree != null && pBulletListTree.ClientID!=null)
            {
                // The key includes the ClientID, so registering the same tree twice emits one
                // script block while different trees each get their own; the final true wraps the
                // call in script tags.
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this._container, this._container.GetType(), "drawTreeView" + pBulletListTree.ClientID, String.Format("drawTreeView('{0}');", pBulletListTree.ClientID), true);
            }
        }
    }
}
