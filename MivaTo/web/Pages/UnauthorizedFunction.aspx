<%@ Page Language="C#" MasterPageFile="~/Pages/TalveVia.Master" Inherits="MivaTo.UnauthorizedFunction" Title="Unauthorized" %>
<asp:Content ContentPlaceHolderID="TalveViaContent" runat="server">
    <mt:ResidentHeader ID="ResidentHeader" runat="server" />
    <p>You are not authorized to use this function.</p>
</asp:Content>
