<%@ Page Language="C#" MasterPageFile="~/Pages/TalveVia.Master" Inherits="MivaTo.ResidentDemographics" Title="Demographics" %>
<asp:Content ContentPlaceHolderID="TalveViaContent" runat="server">
    <mt:ResidentHeader ID="ResidentHeader1" runat="server" />
    <asp:XmlDataSource ID="ResidentData" runat="server" TransformFile="~/XSLT/Resident.xslt" />
    <asp:FormView ID="frmDemo" runat="server" DataSourceID="ResidentData">
        <ItemTemplate>
            <table>
                <tr><td>Last name</td><td><%# Eval("lastName") %></td></tr>
                <tr><td>First name</td><td><%# Eval("firstName") %></td></tr>
                <tr><td>Date of birth</td><td><%# Eval("dateOfBirth") %></td></tr>
                <tr><td>Gender</td><td><%# Eval("gender") %></td></tr>
                <tr><td>Unit</td><td><%# Eval("unit") %></td></tr>
            </table>
        </ItemTemplate>
    </asp:FormView>
</asp:Content>
