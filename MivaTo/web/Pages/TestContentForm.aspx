<%@ Page Language="C#" MasterPageFile="~/Pages/TalveVia.Master" Inherits="MivaTo.TestContentForm" Title="Test" %>
<asp:Content ContentPlaceHolderID="TalveViaContent" runat="server">
    <asp:Panel ID="Panel2" runat="server">
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Panel ID="Panel1" runat="server" Width="400px" Height="200px" BorderStyle="Solid" BorderWidth="1px">
                    <asp:Button ID="Button1" runat="server" Text="Click" OnClick="Button1_Click" />
                    <asp:Label ID="Label1" runat="server" />
                </asp:Panel>
            </ContentTemplate>
        </asp:UpdatePanel>
    </asp:Panel>
    <asp:UpdateProgress ID="UpdateProgressMain" runat="server" AssociatedUpdatePanelID="UpdatePanel1">
        <ProgressTemplate><div class="progress">Processing...</div></ProgressTemplate>
    </asp:UpdateProgress>
    <zz:UpdateProgressOverlayExtender ID="UpdateProgressOverlayExtender1" runat="server"
        TargetControlID="UpdateProgressMain" ControlToOverlayID="Panel1" />
</asp:Content>
