<%@ Page Language="C#" MasterPageFile="~/Pages/TalveVia.Master" Inherits="MivaTo.RehabTreatmentHistory" Title="Rehab Treatments" %>
<asp:Content ContentPlaceHolderID="TalveViaContent" runat="server">
    <mt:ResidentHeader ID="ResidentHeader1" runat="server" />
    <asp:XmlDataSource ID="RehabTreatmentListData" runat="server" TransformFile="~/XSLT/Orders.xslt"
        XPath="//Orders/Order[@type='Rehabilitation' or @type='Rehabilitation Clarification']" />
    <asp:Panel ID="pnlMain" runat="server">
        <asp:GridView ID="gridView" runat="server" DataSourceID="RehabTreatmentListData" AutoGenerateColumns="false"
            OnRowDataBound="gridView_RowDataBound">
            <Columns>
                <asp:HyperLinkField HeaderText="Order" DataTextField="description" DataNavigateUrlFields="residentID,id,description"
                    DataNavigateUrlFormatString="javascript:popUp('RehabTreatmentDetails.aspx?ResidentID={0}&amp;OriginatingOrderID={1}&amp;Description={2}', 750, 500)" />
                <asp:BoundField HeaderText="Type" DataField="type" />
                <asp:BoundField HeaderText="Start" DataField="startDate" />
            </Columns>
            <EmptyDataTemplate>No rehabilitation orders.</EmptyDataTemplate>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
