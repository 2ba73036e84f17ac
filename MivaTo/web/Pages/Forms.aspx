<%@ Page Language="C#" MasterPageFile="~/Pages/TalveVia.Master" Inherits="MivaTo.Forms" Title="Forms" %>
<asp:Content ContentPlaceHolderID="TalveViaContent" runat="server">
    <asp:XmlDataSource ID="UnitDataList" runat="server" TransformFile="~/XSLT/Units.xslt" />
    <asp:XmlDataSource ID="ResidentIndexList" runat="server" TransformFile="~/XSLT/FormResidents.xslt" />
    <asp:Panel ID="pnlFormGeneration" runat="server">
        <asp:UpdatePanel ID="UpdatePanelForms" runat="server">
            <ContentTemplate>
                <p>Unit: <asp:DropDownList ID="ddlUnits" runat="server" DataSourceID="UnitDataList" DataTextField="name"
                    DataValueField="name" AutoPostBack="true" OnSelectedIndexChanged="ddlUnits_SelectedIndexChanged" /></p>
                <p>Resident: <asp:DropDownList ID="ddlResidents" runat="server" DataSourceID="ResidentIndexList"
                    DataTextField="residentName" DataValueField="id" AutoPostBack="true"
                    OnSelectedIndexChanged="ddlResidents_SelectedIndexChanged" /></p>
                <p>Form: <asp:DropDownList ID="ddlReports" runat="server" AutoPostBack="true"
                    OnSelectedIndexChanged="ddlReports_SelectedIndexChanged" /></p>
                <asp:Label ID="lblFileDoesNotExist" runat="server" Text="The file does not exist." Visible="false" />
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:ImageButton ID="btnRun" runat="server" ImageUrl="../Images/ButtonRun.gif" AlternateText="Run"
            OnClick="btnRun_Click" />
    </asp:Panel>
    <asp:UpdateProgress ID="UpdateProgressMain" runat="server">
        <ProgressTemplate><div class="progress">Loading...</div></ProgressTemplate>
    </asp:UpdateProgress>
    <zz:UpdateProgressOverlayExtender ID="UpdateProgressOverlayExtender1" runat="server"
        TargetControlID="UpdateProgressMain" ControlToOverlayID="pnlFormGeneration" />
</asp:Content>
