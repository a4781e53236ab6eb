<%@ Control Language="C#" Inherits="Zallania.WebOS.UI.UI.Window.cAboutDialog" %>
<script runat="server">
    protected void Page_Init(object sender, EventArgs e)
    {
        DialogTitle = Zallania.WebOS.Core.Localisation.cResourceManager.getString("_AppAbout");
        DialogWidth = 300;
        DialogHeight = 160;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        AppName.Text = Zallania.WebOS.Core.Localisation.cResourceManager.getString("_" + DialogRelatedAppID);
        Version.Text = AboutDialogVersion;
        Author.Text = AboutDialogAuthorName;
        AuthorEmail.Text = AboutDialogAuthorEmail;
        AuthorWebsite.Text = AboutDialogAuthorWebsite;
    }
</script>
<p class="aboutAppName"><asp:Literal ID="AppName" runat="server" Mode="Encode" /></p>
<p>Version: <asp:Literal ID="Version" runat="server" Mode="Encode" /></p>
<p>Author: <asp:Literal ID="Author" runat="server" Mode="Encode" />
   &lt;<asp:Literal ID="AuthorEmail" runat="server" Mode="Encode" />&gt;</p>
<p><asp:Literal ID="AuthorWebsite" runat="server" Mode="Encode" /></p>
