<%@ Page Language="C#" Inherits="MivaTo.Unauthorized" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>MivaTo - Unauthorized</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>You are not authorized to view this page.</p>
        <p><a href="ResidentFilter.aspx">Residents</a></p>
    </form>
</body>
</html>
