<%@ Page Language="C#" MasterPageFile="~/Pages/TalveVia.Master" Inherits="MivaTo.RehabTreatmentHistory" Title="Rehab Treatments" %>
<asp:Content ContentPlaceHolderID="TalveViaContent" runat="server">
    <mt:ResidentHeader ID="ResidentHeader1" runat="server" />
    <asp:XmlDataSource ID="RehabTreatmentListData" runat="server" TransformFile="~/XSLT/Orders.xslt"
        XPath="//Orders/Order[@type='Rehabilitation' or @type='Rehabilitation Clarification']" />
    <asp:Panel ID="pnlMain" runat="server">
        <asp:GridView ID="gridView" runat="server" DataSourceID="RehabTreatmentListData" AutoGenerateColumns="false"
            OnRowDataBound="gridView_RowDataBound">
            <Columns>
                <asp:TemplateField HeaderText="Order">
                    <ItemTemplate>
                        <a href="javascript:popUp('RehabTreatmentDetails.aspx?ResidentID=<%# Eval("residentID") %>&OriginatingOrderID=<%# Eval("id") %>&Description=' + escape('<%# EncodeScriptString(Eval("description")) %>'), 750, 500)"><%# Eval("description") %></a>
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField HeaderText="Type" DataField="type" />
                <asp:BoundField HeaderText="Start" DataField="startDate" />
            </Columns>
            <EmptyDataTemplate>No rehabilitation orders.</EmptyDataTemplate>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
