// Stand-in for AjaxControlToolkit.CalendarExtender (the AJAX Control Toolkit is served by no
// registry here). It keeps the members the toolbars set and opens the browser's own date
// picker on the target text box when the popup button is clicked.
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; }
        public string PopupButtonID { get; set; }
        public string CssClass { get; set; }
        public string Format { get; set; }
        public bool Animated { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Control target = NamingContainer.FindControl(TargetControlID);
            Control button = NamingContainer.FindControl(PopupButtonID);
            if (target != null && button != null)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), ClientID, String.Format(
                    "document.getElementById('{1}').onclick = function () {{ var t = document.getElementById('{0}'); t.type = 'date'; t.className += ' {2}'; if (t.showPicker) t.showPicker(); }};",
                    target.ClientID, button.ClientID, CssClass), true);
            }
        }
    }
}
