<%@ Page Language="C#" MasterPageFile="~/Site.master" CodeFile="Default.aspx.cs" Inherits="DesktopPage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="desktop" class="desktop" runat="server">
        <asp:PlaceHolder ID="shortcutsPlaceholder" runat="server" />
    </div>
    <div id="startMenu" class="startMenu" style="display:none">
        <ul class="startMenuQuickItems"><asp:PlaceHolder ID="quickItemsPlaceholder" runat="server" /></ul>
        <ul class="startMenuSystemItems"><asp:PlaceHolder ID="systemItemsPlaceholder" runat="server" /></ul>
        <asp:PlaceHolder ID="subMenusPlaceholder" runat="server" />
    </div>
    <div class="taskbar">
        <a href="#" class="startButton" onclick="toggleElement('startMenu'); return false;">Start</a>
        <asp:PlaceHolder ID="taskbarPlaceholder" runat="server" EnableViewState="false" />
    </div>
</asp:Content>
