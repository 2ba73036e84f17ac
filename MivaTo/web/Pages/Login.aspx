<%@ Page Language="C#" Inherits="MivaTo.Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>MivaTo - Log in</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Image ID="imgLogoMain" runat="server" AlternateText="MivaTo" />
        <p>User name: <asp:TextBox ID="txtUserName" runat="server" /></p>
        <p>Password: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
        <p><asp:LinkButton ID="lnkLogin" runat="server" Text="Log in" OnClick="lnkLogin_Click" /></p>
        <asp:Label ID="lblStatus" runat="server" />
    </form>
</body>
</html>
