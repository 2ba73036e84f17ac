<%@ Page Language="C#" Inherits="MivaTo.RehabTreatmentDetails" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Rehab Treatment Details</title>
</head>
<body>
    <form id="frmMain" runat="server">
        <mt:ResidentHeader ID="ResidentHeader1" runat="server" ShowLinks="false" />
        <h3><%= GetDescription() %></h3>
        <asp:XmlDataSource ID="RehabTreatmentData" runat="server" TransformFile="~/XSLT/RehabTreatments.xslt" />
        <asp:XmlDataSource ID="RehabTreatmentDataDetail" runat="server" TransformFile="~/XSLT/RehabTreatments.xslt" />
        <asp:GridView ID="gridView" runat="server" DataSourceID="RehabTreatmentData" AutoGenerateColumns="false"
            OnRowDataBound="gridView_RowDataBound" OnRowCommand="gridView_RowCommand">
            <Columns>
                <asp:TemplateField HeaderText="Date">
                    <ItemTemplate><%# GetFormattedDateAndSession() %></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField HeaderText="Treatment" DataField="treatment" />
                <asp:BoundField HeaderText="Therapist" DataField="therapist" />
                <asp:BoundField HeaderText="Discipline" DataField="discipline" />
                <asp:BoundField HeaderText="Minutes" DataField="minutes" />
                <asp:TemplateField HeaderText="Details">
                    <ItemTemplate>
                        <asp:ImageButton ID="lnkButtonDetails" runat="server" ImageUrl="../Images/IconDetails.gif"
                            AlternateText="Details" CommandName="DetailsClick" CommandArgument='<%# GetCommandArgument() %>' />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
            <EmptyDataTemplate>No rehab treatments.</EmptyDataTemplate>
        </asp:GridView>
        <asp:DetailsView ID="detailsView" runat="server" DataSourceID="RehabTreatmentDataDetail" AutoGenerateRows="false"
            Visible="false">
            <Fields>
                <asp:BoundField HeaderText="Treatment" DataField="treatment" />
                <asp:BoundField HeaderText="Therapist" DataField="therapist" />
                <asp:BoundField HeaderText="Treatment On" DataField="treatmentOn" />
                <asp:BoundField HeaderText="Session" DataField="session" />
                <asp:BoundField HeaderText="Discipline" DataField="discipline" />
                <asp:BoundField HeaderText="Procedure" DataField="procedure" />
                <asp:BoundField HeaderText="Modifiers" DataField="modifiers" />
                <asp:BoundField HeaderText="Entered On" DataField="enteredOn" />
                <asp:BoundField HeaderText="Minutes" DataField="minutes" />
                <asp:BoundField HeaderText="Reason" DataField="reason" />
                <asp:BoundField HeaderText="Comments" DataField="comments" />
            </Fields>
        </asp:DetailsView>
    </form>
</body>
</html>
