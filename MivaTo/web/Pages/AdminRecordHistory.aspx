<%@ Page Language="C#" MasterPageFile="~/Pages/TalveVia.Master" Inherits="MivaTo.AdminRecordHistory" Title="Administration Records" %>
<asp:Content ContentPlaceHolderID="TalveViaContent" runat="server">
    <mt:ResidentHeader ID="ResidentHeader1" runat="server" />
    <asp:XmlDataSource ID="AdminRecordListData" runat="server" TransformFile="~/XSLT/Orders.xslt" />
    <asp:Panel ID="pnlMain" runat="server">
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                Designation: <asp:DropDownList ID="ddlAdminRecordTypes" runat="server" AutoPostBack="true"
                    OnSelectedIndexChanged="ddlAdminRecordTypes_SelectedIndexChanged">
                    <asp:ListItem Text="All" Value="All" />
                    <asp:ListItem Text="Scheduled" Value="Scheduled" />
                    <asp:ListItem Text="PRN" Value="PRN" />
                </asp:DropDownList>
                <asp:HiddenField ID="hdnCurrentType" runat="server" />
                <asp:GridView ID="gridView" runat="server" DataSourceID="AdminRecordListData" AutoGenerateColumns="false"
                    OnRowDataBound="gridView_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Order">
                            <ItemTemplate>
                                <a href="javascript:popUp(<%# GeneratePopUpURL() %>, 750, 500)"><%# Eval("description") %></a>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField HeaderText="Designation" DataField="designation" />
                        <asp:BoundField HeaderText="Schedule" DataField="schedule" />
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
