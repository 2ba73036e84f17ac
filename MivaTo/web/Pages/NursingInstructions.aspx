<%@ Page Language="C#" MasterPageFile="~/Pages/TalveVia.Master" Inherits="MivaTo.NursingInstructions" Title="Nursing Instructions" %>
<asp:Content ContentPlaceHolderID="TalveViaContent" runat="server">
    <mt:ResidentHeader ID="ResidentHeader1" runat="server" />
    <asp:XmlDataSource ID="NursingInstructionsData" runat="server" TransformFile="~/XSLT/NursingInstructions.xslt" />
    <asp:XmlDataSource ID="TypeListData" runat="server" TransformFile="~/XSLT/NursingInstructionTypes.xslt" />
    <asp:Panel ID="pnlMain" runat="server">
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                Type: <asp:DropDownList ID="ddlNursingInstructionTypes" runat="server" DataSourceID="TypeListData"
                    DataTextField="name" DataValueField="name" AppendDataBoundItems="true" AutoPostBack="true"
                    OnSelectedIndexChanged="ddlNursingInstructionTypes_SelectedIndexChanged">
                    <asp:ListItem Text="All" Value="All" />
                </asp:DropDownList>
                <asp:HiddenField ID="hdnCurrentType" runat="server" />
                <asp:GridView ID="grdNursingInstructions" runat="server" DataSourceID="NursingInstructionsData"
                    AutoGenerateColumns="false" OnRowDataBound="gridView_RowDataBound">
                    <Columns>
                        <asp:BoundField HeaderText="Type" DataField="type" />
                        <asp:TemplateField HeaderText="Instruction">
                            <ItemTemplate>
                                <a href="javascript:popUp(<%# GeneratePopUpURL() %>, 750, 400)"><%# Eval("question") %></a>
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                    <EmptyDataTemplate>No nursing instructions.</EmptyDataTemplate>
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
