<%@ Page Language="C#" Inherits="MivaTo.DURDetail" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DUR Alerts</title>
</head>
<body>
    <form id="form1" runat="server">
        <mt:ResidentHeader ID="ResidentHeader1" runat="server" ShowLinks="false" />
        <asp:XmlDataSource ID="DURAlertData" runat="server" TransformFile="~/XSLT/Orders.xslt" />
        <asp:FormView ID="frmViewMedication" runat="server" DataSourceID="DURAlertData">
            <ItemTemplate>
                <h3><%# Eval("medication") %></h3>
                <div>SIG: <%# Eval("sig") %></div>
            </ItemTemplate>
        </asp:FormView>
        <asp:GridView ID="grdViewDURAlerts" runat="server" DataSourceID="DURAlertData" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField HeaderText="Severity" DataField="severity" />
                <asp:BoundField HeaderText="Alert" DataField="alertType" />
                <asp:BoundField HeaderText="Message" DataField="message" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
