<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AddOrganisationHoliday.aspx.cs" Inherits="eScheduler_AddOrganisationHoliday" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Organisation Holidays</title>
    <script type="text/javascript" src="../Scripts/jquery.min.js"></script>
    <script type="text/javascript">
        window.onerror = function (message, source, lineno, colno) {
            $.ajax({
                type: "POST", url: "AddOrganisationHoliday.aspx/GetJavascriptError", contentType: "application/json; charset=utf-8",
                data: JSON.stringify({ message: String(message), source: String(source), lineno: String(lineno), colno: String(colno) })
            });
        };

        function CloseAdminPopupAfterSessionTimeout() {
            window.top.location.href = "../Admin/LoginForm.aspx?TimeOut=TRUE";
        }

        // The first box of the service-centre list selects or clears all the others.
        function CheckUncheckAll(listId) {
            var boxes = $("#" + listId + " input:checkbox");
            boxes.prop("checked", boxes.first().prop("checked"));
        }

        // The first box is ticked when every other box is.
        function supportCheckAll(listId) {
            var boxes = $("#" + listId + " input:checkbox");
            boxes.first().prop("checked", boxes.slice(1).not(":checked").length == 0);
        }

        function IsServiceCenterSelected(listId, count, message) {
            if ($("#" + listId + " input:checkbox").slice(1, count).filter(":checked").length == 0) {
                alert(message);
                return false;
            }
            return true;
        }

        function DeleteHoliday(message) {
            return confirm(message);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="upHolidays">
            <ProgressTemplate>
                <asp:Label ID="lblLoading" runat="server" OnLoad="lblLoading_Load"></asp:Label>
            </ProgressTemplate>
        </asp:UpdateProgress>
        <asp:UpdatePanel ID="upHolidays" runat="server">
            <ContentTemplate>
                <h2><asp:Label ID="lblHeader" runat="server"></asp:Label></h2>
                <asp:HiddenField ID="hdnServiceCenterCode" runat="server" />
                <table>
                    <tr id="trAdd" runat="server">
                        <td>
                            <asp:Label ID="lblyear" runat="server" AssociatedControlID="ddlYear"></asp:Label>
                            <asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged"></asp:DropDownList>
                            <asp:Button ID="btnAddTop" runat="server" CausesValidation="false" OnClick="btnAddUser_Click" />
                        </td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblMessage" runat="server"></asp:Label></td>
                    </tr>
                    <tr id="trAddHolidays" runat="server" visible="false">
                        <td>
                            <table>
                                <tr>
                                    <td><asp:Label ID="lblHoliday_Name" runat="server" AssociatedControlID="txtHolidayName"></asp:Label></td>
                                    <td>
                                        <asp:TextBox ID="txtHolidayName" runat="server" MaxLength="100"></asp:TextBox>
                                        <asp:RequiredFieldValidator ID="rfvHolidayName" runat="server" ControlToValidate="txtHolidayName" Display="Dynamic" Text="*" EnableClientScript="false"></asp:RequiredFieldValidator>
                                    </td>
                                </tr>
                                <tr>
                                    <td><asp:Label ID="lblHoliday_Date" runat="server" AssociatedControlID="txtHolidayDate"></asp:Label></td>
                                    <td>
                                        <asp:TextBox ID="txtHolidayDate" runat="server"></asp:TextBox>
                                        <ajaxToolkit:CalendarExtender ID="CalendarExtender11" runat="server" TargetControlID="txtHolidayDate" />
                                        <asp:RequiredFieldValidator ID="rfvHolidayDate" runat="server" ControlToValidate="txtHolidayDate" Display="Dynamic" Text="*" EnableClientScript="false"></asp:RequiredFieldValidator>
                                    </td>
                                </tr>
                                <tr>
                                    <td><asp:Label ID="lblServiceCenter" runat="server"></asp:Label></td>
                                    <td><asp:CheckBoxList ID="chkServiceCenter" runat="server"></asp:CheckBoxList></td>
                                </tr>
                            </table>
                            <asp:ValidationSummary ID="vsHoliday" runat="server" />
                        </td>
                    </tr>
                    <tr id="trButtons" runat="server" visible="false">
                        <td>
                            <asp:Button ID="btnSaveHoliday" runat="server" OnClick="btnSaveHoliday_Click" />
                            <asp:Button ID="btnSaveAndAddTop" runat="server" OnClick="btnSaveAndAddTop_Click" />
                            <asp:Button ID="btnCancel" runat="server" CausesValidation="false" OnClick="btnCancel_Click" />
                        </td>
                    </tr>
                    <tr id="trGrid" runat="server">
                        <td>
                            <asp:GridView ID="gvHolidays" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
                                OnRowDataBound="gvHolidays_RowDataBound" OnRowEditing="gvHolidays_RowEditing"
                                OnRowDeleting="gvHolidays_RowDeleting" OnPageIndexChanging="gvHolidays_PageIndexChanging">
                                <Columns>
                                    <asp:TemplateField>
                                        <ItemTemplate>
                                            <asp:Label ID="lblHolidayID" runat="server" Visible="false" Text='<%# Eval("HolidayID") %>'></asp:Label>
                                            <asp:Label ID="lblHolidayName" runat="server" Text='<%# Eval("HolidayName") %>'></asp:Label>
                                        </ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField>
                                        <ItemTemplate>
                                            <asp:Label ID="lblHolidayDate" runat="server" Text='<%# Eval("OrgHolidayDate") %>'></asp:Label>
                                        </ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField>
                                        <ItemTemplate>
                                            <asp:Label ID="lblServiceCenter" runat="server" Text='<%# Eval("ServiceCenter") %>'></asp:Label>
                                        </ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField>
                                        <ItemTemplate>
                                            <asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" CausesValidation="false"></asp:LinkButton>
                                        </ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField>
                                        <ItemTemplate>
                                            <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" CausesValidation="false"></asp:LinkButton>
                                        </ItemTemplate>
                                    </asp:TemplateField>
                                </Columns>
                            </asp:GridView>
                        </td>
                    </tr>
                </table>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
