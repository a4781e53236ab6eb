<%@ Control Language="C#" Inherits="Zallania.WebOS.UI.Window.cWindow" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Zallania.WebOS.Core.Apps.Calendar" %>
<%@ Import Namespace="Zallania.WebOS.UI.Layout" %>
<script runat="server">
    // Calendar window: lists the events between two dates and adds events (App_Data/AppCalendar.xml).
    private cCalendarService _calendar;

    protected void Page_Init(object sender, EventArgs e)
    {
        WindowTitle = Zallania.WebOS.Core.Localisation.cResourceManager.getString("_AppCalendar");
        WindowWidth = 600;
        WindowHeight = 420;
        WindowDisplayToolbar = true;
        WindowDisplayMenu = true;
        _calendar = new cCalendarService(Server.MapPath("~"));
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        WindowToolbar.AddItem("Week", 1, "~/inc/images/calendar.png", "7 days", true, true, true, 1, Page);
        WindowToolbar.AddItem("Month", 2, "~/inc/images/calendar.png", "31 days", true, true, true, 1, Page);
        WindowToolbar.GetImageButton(1).Click += delegate { ShowDays(7); };
        WindowToolbar.GetImageButton(2).Click += delegate { ShowDays(31); };
        WindowToolbar.AddCalendar();
        WindowToolbar.AddSearch(cToolbarManager.TOOLBAR_SEARCH_PICTURE.SYSTEM_SEARCH);
        WindowToolbar.imgSearchButton.Click += Search_Click;
        // Opened as RegisterWindow[AppCalendar(from,to)]: shows that range
        if (WindowParameters != null && WindowParameters.Count == 2 && MyAppGetFromViewState("Range") == null)
        {
            MyAppStoreInViewState("Range", true);
            DateFrom.Text = WindowParameters[0];
            DateTo.Text = WindowParameters[1];
            Show_Click(null, EventArgs.Empty);
        }
    }

    private void ShowDays(int pIntDays)
    {
        DateFrom.Text = DateTime.Today.ToString("yyyy-MM-dd");
        DateTo.Text = DateTime.Today.AddDays(pIntDays).ToString("yyyy-MM-dd");
        Show_Click(null, EventArgs.Empty);
    }

    protected void Show_Click(object sender, EventArgs e)
    {
        DateTime dtFrom, dtTo;
        if (DateTime.TryParse(DateFrom.Text, out dtFrom) && DateTime.TryParse(DateTo.Text, out dtTo))
        {
            ShowEvents(_calendar.FilterDatasByDate(_calendar.GetCalendarDatas(), dtFrom, dtTo.AddDays(1)));
        }
        else
        {
            WriteJsToSetStatusBarText("Give the dates as yyyy-mm-dd");
        }
    }

    protected void Search_Click(object sender, ImageClickEventArgs e)
    {
        ShowEvents(_calendar.GetCalendarDatas().FindAll(item => item.Description.IndexOf(WindowToolbar.txtboxSearch.Text, StringComparison.OrdinalIgnoreCase) >= 0));
    }

    protected void Add_Click(object sender, EventArgs e)
    {
        DateTime dtStart, dtEnd;
        if (Description.Text.Length > 0 && DateTime.TryParse(EventStart.Text, out dtStart) && DateTime.TryParse(EventEnd.Text, out dtEnd))
        {
            _calendar.SaveCalendarItem(0, dtStart, dtEnd, Description.Text);
            WriteJsToSetStatusBarText("Event added: " + Description.Text);
        }
        else
        {
            WriteJsToSetStatusBarText("Give a description, a start and an end (yyyy-mm-dd hh:mm)");
        }
    }

    private void ShowEvents(List<cCalendarItem> pLstItems)
    {
        Events.DataSource = pLstItems;
        Events.DataBind();
        WriteJsToSetStatusBarText(pLstItems.Count + " event(s)");
    }
</script>
<div class="calendarRange">
    From <asp:TextBox ID="DateFrom" runat="server" placeholder="yyyy-mm-dd" Columns="10" />
    to <asp:TextBox ID="DateTo" runat="server" placeholder="yyyy-mm-dd" Columns="10" />
    <asp:Button ID="Show" runat="server" Text="Show" OnClick="Show_Click" />
</div>
<asp:GridView ID="Events" runat="server" AutoGenerateColumns="false" CssClass="calendarEvents" EmptyDataText="No event">
    <Columns>
        <asp:BoundField DataField="ID" HeaderText="#" />
        <asp:BoundField DataField="Description" HeaderText="Event" />
        <asp:BoundField DataField="DateBegin" HeaderText="Start" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
        <asp:BoundField DataField="DateEnd" HeaderText="End" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
    </Columns>
</asp:GridView>
<div class="calendarAdd">
    <asp:TextBox ID="Description" runat="server" placeholder="Description" />
    <asp:TextBox ID="EventStart" runat="server" placeholder="yyyy-mm-dd hh:mm" Columns="16" />
    <asp:TextBox ID="EventEnd" runat="server" placeholder="yyyy-mm-dd hh:mm" Columns="16" />
    <asp:Button ID="Add" runat="server" Text="Add" OnClick="Add_Click" />
</div>
