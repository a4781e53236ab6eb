<%@ Control Language="C#" Inherits="Zallania.WebOS.UI.Window.aDialogBoxBase" %>
<div class="dialog" id="dialog_<%= DialogID %>" style="width:<%= DialogWidth %>px;height:<%= DialogHeight %>px">
    <div class="windowTitleBar">
        <span class="windowTitle"><%= Server.HtmlEncode(DialogTitle) %></span>
        <span class="windowButtons"><a href="#" title="Close" onclick="postDesktop('UnregisterDialog[<%= DialogID %>]'); return false;">x</a></span>
    </div>
    <div class="dialogContent"><asp:PlaceHolder ID="dialogPlaceholder" runat="server" /></div>
</div>
