<%@ Page Language="C#" MasterPageFile="~/Pages/TalveVia.Master" Inherits="MivaTo.ResidentFilter" Title="Residents" %>
<asp:Content ContentPlaceHolderID="TalveViaContent" runat="server">
    <asp:XmlDataSource ID="UnitDataList" runat="server" TransformFile="~/XSLT/Units.xslt" />
    <asp:XmlDataSource ID="ResidentIndexList" runat="server" TransformFile="~/XSLT/Residents.xslt" />
    <asp:Panel ID="pnlMain" runat="server">
        <asp:UpdatePanel ID="updatePanelLetters" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
            <asp:LinkButton ID="lnkButtonA" runat="server" Text="A" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonB" runat="server" Text="B" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonC" runat="server" Text="C" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonD" runat="server" Text="D" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonE" runat="server" Text="E" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonF" runat="server" Text="F" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonG" runat="server" Text="G" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonH" runat="server" Text="H" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonI" runat="server" Text="I" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonJ" runat="server" Text="J" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonK" runat="server" Text="K" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonL" runat="server" Text="L" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonM" runat="server" Text="M" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonN" runat="server" Text="N" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonO" runat="server" Text="O" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonP" runat="server" Text="P" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonQ" runat="server" Text="Q" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonR" runat="server" Text="R" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonS" runat="server" Text="S" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonT" runat="server" Text="T" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonU" runat="server" Text="U" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonV" runat="server" Text="V" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonW" runat="server" Text="W" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonX" runat="server" Text="X" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonY" runat="server" Text="Y" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonZ" runat="server" Text="Z" OnClick="lnkButton_Click" />
            <asp:LinkButton ID="lnkButtonAll" runat="server" Text="All" OnClick="lnkButton_Click" />
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                Unit: <asp:DropDownList ID="ddlUnits" runat="server" DataSourceID="UnitDataList" DataTextField="name"
                    DataValueField="name" AutoPostBack="true" OnSelectedIndexChanged="ddlUnits_SelectedIndexChanged" />
                <asp:HiddenField ID="hdnCurrentLetter" runat="server" />
                <asp:GridView ID="grdResidentList" runat="server" DataSourceID="ResidentIndexList" AutoGenerateColumns="false"
                    OnRowDataBound="gridView_RowDataBound">
                    <Columns>
                        <asp:HyperLinkField HeaderText="Resident" DataTextField="residentName" DataNavigateUrlFields="id"
                            DataNavigateUrlFormatString="ResidentDemographics.aspx?ResidentID={0}" />
                        <asp:BoundField HeaderText="Unit" DataField="unit" />
                    </Columns>
                </asp:GridView>
                <asp:Panel ID="pnlNoRecordsFound" runat="server">
                    <asp:Label ID="lblNoRecordsFound" runat="server" Text="No records found." />
                </asp:Panel>
            </ContentTemplate>
        </asp:UpdatePanel>
    </asp:Panel>
    <asp:UpdateProgress ID="UpdateProgressMain" runat="server">
        <ProgressTemplate><div class="progress">Loading...</div></ProgressTemplate>
    </asp:UpdateProgress>
    <zz:UpdateProgressOverlayExtender ID="UpdateProgressOverlayExtender1" runat="server"
        TargetControlID="UpdateProgressMain" ControlToOverlayID="pnlMain" />
</asp:Content>
