<%@ Page Language="C#" AutoEventWireup="true" CodeFile="LoginForm.aspx.cs" Inherits="LoginForm" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title></title>
    <script type="text/javascript" src="../Scripts/jquery.min.js"></script>
    <script type="text/javascript">
        window.onerror = function (message, source, lineno, colno) {
            $.ajax({
                type: "POST", url: "LoginForm.aspx/GetJavascriptError", contentType: "application/json; charset=utf-8",
                data: JSON.stringify({ message: String(message), source: String(source), lineno: String(lineno), colno: String(colno) })
            });
        };

        // The browser's time zone: the offset in minutes for the server, and its name.
        $(function () {
            var now = new Date();
            var zoneName = /\(([^)]+)\)/.exec(now.toString());
            $("#hdnDate").val(now.getTimezoneOffset());
            $("#hdnTimeZoneDate").val(zoneName ? zoneName[1] : "");
        });

        // smaoruserprinciple and password hold the field labels (set by the page).
        function ValidateLogin() {
            if ($.trim($("#txtUserId").val()) == "") {
                alert(smaoruserprinciple + " is required.");
                $("#txtUserId").focus();
                return false;
            }
            if ($("#txtPassword").val() == "") {
                alert(password + " is required.");
                $("#txtPassword").focus();
                return false;
            }
            return true;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hdnDate" runat="server" />
        <asp:HiddenField ID="hdnTimeZoneDate" runat="server" />
        <input type="hidden" id="hdnConfirmYesNo" runat="server" />
        <table>
            <tr>
                <td><label id="lblUserName" runat="server" for="txtUserId"></label></td>
                <td><asp:TextBox ID="txtUserId" runat="server"></asp:TextBox></td>
            </tr>
            <tr>
                <td><label id="lblPassword" runat="server" for="txtPassword"></label></td>
                <td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password"></asp:TextBox></td>
            </tr>
            <tr>
                <td><label id="lblUserStartIn" runat="server" for="ddlStartInPage"></label></td>
                <td><asp:DropDownList ID="ddlStartInPage" runat="server"></asp:DropDownList></td>
            </tr>
            <tr>
                <td colspan="2">
                    <asp:Image ID="imgstatusicon" runat="server" Visible="false" AlternateText="(!)" />
                    <asp:Label ID="lblStatusMessage" runat="server"></asp:Label>
                </td>
            </tr>
            <tr>
                <td><asp:LinkButton ID="lnkbtnForgotpassword" runat="server"></asp:LinkButton></td>
                <td><asp:Button ID="btnLogin" runat="server" OnClientClick="if (!ValidateLogin()) return false;" OnClick="btnLogin_Click" /></td>
            </tr>
        </table>
        <asp:Label ID="lblApplicationVersion" runat="server"></asp:Label>
    </form>
</body>
</html>
