<%@ Page Language="C#" Inherits="MivaTo.AdminRecordDetails" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Administration Record Details</title>
</head>
<body>
    <form id="frmMain" runat="server">
        <mt:ResidentHeader ID="ResidentHeader1" runat="server" ShowLinks="false" />
        <h3><%= GetDescription() %></h3>
        <asp:XmlDataSource ID="AdminHistoryData" runat="server" TransformFile="~/XSLT/AdminRecords.xslt" />
        <asp:XmlDataSource ID="AdminHistoryDataDetail" runat="server" TransformFile="~/XSLT/AdminRecords.xslt" />
        <asp:GridView ID="gridView" runat="server" DataSourceID="AdminHistoryData" AutoGenerateColumns="false"
            OnRowDataBound="gridView_RowDataBound" OnRowCommand="gridView_RowCommand">
            <Columns>
                <asp:TemplateField HeaderText="Date">
                    <ItemTemplate><%# GetFormattedDateTime() %></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField HeaderText="Window Start" DataField="windowStartOn" />
                <asp:BoundField HeaderText="Window End" DataField="windowEndOn" />
                <asp:TemplateField HeaderText="Status">
                    <ItemTemplate>
                        <asp:LinkButton ID="lnkButtonStatus" runat="server" CommandName="DetailsClick"
                            CommandArgument='<%# GetDetailsClickCommandArg() %>' Text='<%# GetAdminStatusText() %>'
                            Visible='<%# GetAdminStatusButtonVisible() %>' />
                        <asp:Label ID="lblStatus" runat="server" Text='<%# GetAdminStatusText() %>'
                            CssClass='<%# GetAdminStatusCssClassForLabel() %>' Visible='<%# !GetAdminStatusButtonVisible() %>' />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField HeaderText="Type" DataField="type" />
            </Columns>
            <EmptyDataTemplate>No administration records.</EmptyDataTemplate>
        </asp:GridView>
        <asp:DetailsView ID="detailsView" runat="server" DataSourceID="AdminHistoryDataDetail" AutoGenerateRows="false">
            <Fields>
                <asp:BoundField HeaderText="Status" DataField="administrationStatus" />
                <asp:BoundField HeaderText="Date" DataField="date" />
                <asp:BoundField HeaderText="Type" DataField="type" />
                <asp:BoundField HeaderText="Window Start" DataField="windowStartOn" />
                <asp:BoundField HeaderText="Window End" DataField="windowEndOn" />
            </Fields>
        </asp:DetailsView>
    </form>
</body>
</html>
