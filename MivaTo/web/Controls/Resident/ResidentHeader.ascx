<%@ Control Language="C#" Inherits="MivaTo.ResidentHeader" %>
<asp:XmlDataSource ID="ResidentData" runat="server" TransformFile="~/XSLT/Resident.xslt" />
<asp:FormView ID="frmView" runat="server" DataSourceID="ResidentData">
    <ItemTemplate>
        <asp:Panel ID="residentDataTable" runat="server">
            <div><%# GetFacilityName() %></div>
            <div><b><%# Eval("residentName") %></b> - last updated <%# GetResidentLastUpdated() %></div>
            <asp:Panel ID="linksSection" runat="server">
                <asp:LinkButton ID="lnkButtonDemographics" runat="server" Text="Demographics"
                    PostBackUrl='<%# GetResidentDemographicsPostBackURL() %>' />
                <asp:LinkButton ID="lnkButtonPhysicianOrders" runat="server" Text="Physician Orders"
                    PostBackUrl='<%# GetPhysicianOrdersPostBackURL() %>' />
                <asp:LinkButton ID="lnkButtonAdminRecordHistory" runat="server" Text="Administration Records"
                    PostBackUrl='<%# GetAdminRecordHistoryPostBackURL() %>' />
                <asp:LinkButton ID="lnkButtonRehabTreatmentRecordHistory" runat="server" Text="Rehab Treatments"
                    PostBackUrl='<%# GetRehabTreatmentHistoryPostBackURL() %>' />
                <asp:LinkButton ID="lnkButtonNursingInstructions" runat="server" Text="Nursing Instructions"
                    PostBackUrl='<%# GetNursingInstructionsPostBackURL() %>' />
            </asp:Panel>
        </asp:Panel>
    </ItemTemplate>
</asp:FormView>
