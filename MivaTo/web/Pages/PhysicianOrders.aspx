<%@ Page Language="C#" MasterPageFile="~/Pages/TalveVia.Master" Inherits="MivaTo.PhysicianOrders" Title="Physician Orders" %>
<asp:Content ContentPlaceHolderID="TalveViaContent" runat="server">
    <mt:ResidentHeader ID="ResidentHeader1" runat="server" />
    <asp:XmlDataSource ID="OrderListData" runat="server" TransformFile="~/XSLT/Orders.xslt" />
    <asp:XmlDataSource ID="TypeListData" runat="server" TransformFile="~/XSLT/OrderTypes.xslt" />
    <asp:Panel ID="pnlMain" runat="server">
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                Type: <asp:DropDownList ID="ddlOrderTypes" runat="server" DataSourceID="TypeListData" DataTextField="name"
                    DataValueField="name" AppendDataBoundItems="true" AutoPostBack="true"
                    OnSelectedIndexChanged="ddlOrderTypes_SelectedIndexChanged">
                    <asp:ListItem Text="All" Value="All" />
                </asp:DropDownList>
                <asp:HiddenField ID="hdnCurrentType" runat="server" />
                <asp:GridView ID="grdViewOrders" runat="server" DataSourceID="OrderListData" AutoGenerateColumns="false"
                    OnRowDataBound="gridView_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Hold">
                            <ItemTemplate>
                                <img src='../Images/<%# GetHoldStatusImage() %>' alt='<%# GetHoldStatusAltText() %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Order">
                            <ItemTemplate>
                                <a href="javascript:popUp(<%# GenerateOrderDetailPopUpURL() %>, 700, 500)"><%# GenerateDescription() %></a>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField HeaderText="Type" DataField="orderType" />
                        <asp:BoundField HeaderText="Start" DataField="startDate" />
                        <asp:TemplateField HeaderText="DUR">
                            <ItemTemplate><%# GenerateDurAlertAnchor() %></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                    <EmptyDataTemplate>No orders.</EmptyDataTemplate>
                </asp:GridView>
            </ContentTemplate>
        </asp:UpdatePanel>
    </asp:Panel>
    <asp:UpdateProgress ID="UpdateProgressMain" runat="server">
        <ProgressTemplate><div class="progress">Loading...</div></ProgressTemplate>
    </asp:UpdateProgress>
    <zz:UpdateProgressOverlayExtender ID="UpdateProgressOverlayExtender1" runat="server"
        TargetControlID="UpdateProgressMain" ControlToOverlayID="pnlMain" />
</asp:Content>
