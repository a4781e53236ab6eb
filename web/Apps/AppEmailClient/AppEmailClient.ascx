<%@ Control Language="C#" Inherits="Zallania.WebOS.UI.Window.cWindow" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Zallania.WebOS.Core.Apps.EmailClient" %>
<script runat="server">
    // E-mail window: connects to a POP3 server of PopServers.xml, counts and reads its messages.
    private List<cPopServerItem> _lstServers;

    // The connection lives as long as the session (a window is created anew at each request).
    private cEmailService EmailService
    {
        get { return Session[WindowID + "_EmailService"] as cEmailService; }
        set { Session[WindowID + "_EmailService"] = value; }
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        WindowTitle = Zallania.WebOS.Core.Localisation.cResourceManager.getString("_AppEmailClient");
        WindowWidth = 560;
        WindowHeight = 420;
        WindowDisplayMenu = true;
        _lstServers = new cPop3ServerManager().GetAvailablePop3ServerList();
        for (int i = 0; i < _lstServers.Count; i++)
        {
            Servers.Items.Add(new ListItem(_lstServers[i].ServerDescription, i.ToString()));
        }
    }

    protected void Connect_Click(object sender, EventArgs e)
    {
        cPopServerItem server = _lstServers[int.Parse(Servers.SelectedValue)];
        EmailService = new cEmailService(server.ServerName, server.ServerPort, server.ServerUseSSL, server.UserLogin, server.UserPassword);
        string strAnswer = EmailService.pop3Connect();
        int intCount = EmailService.GetEmailsCount(ref strAnswer);
        Answer.Text = intCount < 0 ? strAnswer : String.Format("{0} {1} message(s)", strAnswer, intCount);
    }

    protected void Read_Click(object sender, EventArgs e)
    {
        string strAnswer = String.Empty;
        int intNumber;
        List<cEmailItem> lstEmails = (EmailService != null && int.TryParse(Number.Text, out intNumber)) ? EmailService.GetEmails(ref strAnswer, intNumber) : new List<cEmailItem>();
        Message.Visible = lstEmails.Count > 0;
        Answer.Text = lstEmails.Count > 0 ? String.Empty : "No such message";
        if (lstEmails.Count > 0)
        {
            From.Text = lstEmails[0].FromAddress;
            To.Text = lstEmails[0].ToAddress;
            Date.Text = lstEmails[0].Date.ToString("yyyy-MM-dd HH:mm");
            Subject.Text = lstEmails[0].Title;
            Body.Text = lstEmails[0].Content;
        }
    }

    protected void Disconnect_Click(object sender, EventArgs e)
    {
        Answer.Text = EmailService != null ? EmailService.pop3Disconnect() : "Not connected";
        EmailService = null;
    }
</script>
<div class="emailServer">
    <asp:DropDownList ID="Servers" runat="server" />
    <asp:Button ID="Connect" runat="server" Text="Connect" OnClick="Connect_Click" />
    <asp:Button ID="Disconnect" runat="server" Text="Disconnect" OnClick="Disconnect_Click" />
    <asp:Label ID="Answer" runat="server" CssClass="emailAnswer" />
</div>
<div class="emailRead">
    Message <asp:TextBox ID="Number" runat="server" Columns="3" />
    <asp:Button ID="Read" runat="server" Text="Read" OnClick="Read_Click" />
</div>
<asp:Panel ID="Message" runat="server" Visible="false" CssClass="emailMessage">
    <p>From: <asp:Literal ID="From" runat="server" Mode="Encode" /></p>
    <p>To: <asp:Literal ID="To" runat="server" Mode="Encode" /></p>
    <p>Date: <asp:Literal ID="Date" runat="server" Mode="Encode" /></p>
    <p>Subject: <asp:Literal ID="Subject" runat="server" Mode="Encode" /></p>
    <pre><asp:Literal ID="Body" runat="server" Mode="Encode" /></pre>
</asp:Panel>
