<%@ Page Language="C#" Inherits="MivaTo.PhysicianOrderDetail" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Order Detail</title>
</head>
<body>
    <form id="frmOrderData" runat="server">
        <mt:ResidentHeader ID="ResidentHeader1" runat="server" ShowLinks="false" />
        <h3><%= HttpUtility.HtmlEncode(GetDescription()) %></h3>
        <asp:XmlDataSource ID="OrderData" runat="server" TransformFile="~/XSLT/Orders.xslt" />
        <asp:DetailsView ID="dvOrderData" runat="server" DataSourceID="OrderData" AutoGenerateRows="false">
            <Fields>
            <asp:BoundField HeaderText="Order Type" DataField="orderType" />
            <asp:BoundField HeaderText="Status" DataField="status" />
            <asp:BoundField HeaderText="Designation" DataField="designation" />
            <asp:BoundField HeaderText="Order" DataField="order" />
            <asp:BoundField HeaderText="Diagnosis" DataField="diagnosis" />
            <asp:BoundField HeaderText="Clinical Findings" DataField="clinicalFindings" />
            <asp:BoundField HeaderText="Physician" DataField="physician" />
            <asp:BoundField HeaderText="Request Type" DataField="requestType" />
            <asp:BoundField HeaderText="Pending" DataField="pending" />
            <asp:BoundField HeaderText="Reconcile Status" DataField="reconcileStatus" />
            <asp:BoundField HeaderText="Held By" DataField="heldBy" />
            <asp:BoundField HeaderText="Hold Authorized" DataField="holdAuthorizationDateTime" />
            <asp:BoundField HeaderText="Hold Start" DataField="holdStartDateTime" />
            <asp:BoundField HeaderText="Hold End" DataField="holdEndDateTime" />
            <asp:BoundField HeaderText="Hold Reason" DataField="holdReason" />
            <asp:BoundField HeaderText="SIG" DataField="sig" />
            <asp:BoundField HeaderText="Schedule" DataField="schedule" />
            <asp:BoundField HeaderText="Start Date" DataField="startDate" />
            <asp:BoundField HeaderText="Monitor" DataField="monitor" />
            <asp:BoundField HeaderText="Protocol" DataField="protocol" />
            <asp:BoundField HeaderText="DAW" DataField="daw" />
            <asp:BoundField HeaderText="Dispensed" DataField="dispensed" />
            <asp:BoundField HeaderText="Generic Allowed" DataField="genericAllowed" />
            <asp:BoundField HeaderText="Dosage Taken" DataField="dosageTaken" />
            <asp:BoundField HeaderText="DUR Severity" DataField="durSeverity" />
            <asp:BoundField HeaderText="Precautions" DataField="precautions" />
            <asp:BoundField HeaderText="Rehab Type" DataField="rehabType" />
            <asp:BoundField HeaderText="Onset Date" DataField="onsetDate" />
            <asp:BoundField HeaderText="Treatment Start" DataField="treatmentStart" />
            <asp:BoundField HeaderText="Treatment End" DataField="treatmentEnd" />
            <asp:BoundField HeaderText="Intensity" DataField="intensity" />
            <asp:BoundField HeaderText="Treatment Dx" DataField="treatmentDx" />
            <asp:BoundField HeaderText="Procedures" DataField="procedures" />
            <asp:BoundField HeaderText="Disposition" DataField="disposition" />
            </Fields>
        </asp:DetailsView>
    </form>
</body>
</html>
