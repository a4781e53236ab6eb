<%@ Control Language="C#" Inherits="Zallania.WebOS.UI.Window.aWindowBase" %>
<%@ Import Namespace="Zallania.WebOS.Core.Profil" %>
<%@ Reference Page="~/Default.aspx" %>
<script runat="server">
    // The window's place: from the user's window profile when one is kept, else from the window's size.
    protected string WindowStyle, WindowClass;

    protected void Page_Load(object sender, EventArgs e)
    {
        cWindowProfil profile = cProfilManager.GetWindowProfile(WindowID, ((DesktopPage)Page).ProfileValues);
        if (profile != null && profile.WindowWidth > 0)
        {
            WindowStyle = String.Format("top:{0}px;left:{1}px;width:{2}px;height:{3}px", profile.WindowPosX, profile.WindowPosY, profile.WindowWidth, profile.WindowHeight);
            WindowClass = profile.WindowDisplayStatus == cWindowProfil.WindowStatus.MAXIMIZED ? " maximized" : "";
        }
        else
        {
            WindowStyle = String.Format("top:60px;left:140px;width:{0}px;height:{1}px", Math.Max(WindowWidth, WindowMinimumWidth), Math.Max(WindowHeight, WindowMinimumHeight));
        }
        if (WindowDisplayMenu && WindowMenu != null)
        {
            HtmlGenericControl menu = WindowMenu.BuildMenu();
            menuPlaceholder.Controls.Add(menu);
            WindowMenu.RegisterMenu(menu);
        }
        if (WindowDisplayToolbar && WindowToolbar != null)
        {
            toolbarPlaceholder.Controls.Add(WindowToolbar.GetToolbarTableRow(WindowID));
        }
        StatusBarLabel.Text = StatusBarText;
    }
</script>
<div class="window<%= WindowClass %>" id="window_<%= WindowID %>" style="<%= WindowStyle %>">
    <div class="windowTitleBar">
        <% if (!String.IsNullOrEmpty(WindowIconFilename)) { %><img src="<%= ResolveUrl(WindowIconFilename) %>" alt="" /><% } %>
        <span class="windowTitle"><%= Server.HtmlEncode(WindowTitle) %></span>
        <span class="windowButtons">
            <% if (WindowDisplayMinimizeButton) { %><a href="#" title="Minimize" onclick="toggleElement('window_<%= WindowID %>'); return false;">_</a><% } %>
            <% if (WindowDisplayMaximizeButton) { %><a href="#" title="Maximize" onclick="toggleMaximized(this.parentNode.parentNode.parentNode); return false;">&#9633;</a><% } %>
            <% if (WindowDisplayCloseButton) { %><a href="#" title="Close" onclick="postDesktop('UnregisterWindow[<%= WindowID %>]'); return false;">x</a><% } %>
        </span>
    </div>
    <asp:PlaceHolder ID="menuPlaceholder" runat="server" />
    <asp:PlaceHolder ID="toolbarPlaceholder" runat="server" />
    <div class="windowContent<%= WindowShowScrollbars ? " scroll" : "" %>"><asp:PlaceHolder ID="windowPlaceholder" runat="server" /></div>
    <div class="windowStatusBar"<%= WindowDisplayStatusBar ? "" : " style=\"display:none\"" %>><asp:Label ID="StatusBarLabel" runat="server" /></div>
</div>
