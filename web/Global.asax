<%@ Application Language="C#" %>
<script runat="server">
    // The resource managers read their .resources files (built from App_Data/Resources/*.restext) from here.
    void Application_Start(object sender, EventArgs e)
    {
        string strResFilePath = Server.MapPath("~/App_Data/Resources");
        Zallania.WebOS.Core.Localisation.cResourceManager.strResFilePath = strResFilePath;
        Localisation.EasyResourceManager.strResFilePath = strResFilePath;
        // The windows, added to ContentPlaceHolder1 as they are opened, get their view state by ID, not by place.
        System.ComponentModel.TypeDescriptor.AddAttributes(typeof(ContentPlaceHolder), new ViewStateModeByIdAttribute());
    }
</script>
