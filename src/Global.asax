<%@ Application Language="C#" %>
<script runat="server">
    void Session_Start(object sender, EventArgs e)
    {
        Session["ACTIVE_APP_NAME"] = MELNELIN.eInfra.eInfraConstants.APPLICATION_NAME;
    }
</script>
