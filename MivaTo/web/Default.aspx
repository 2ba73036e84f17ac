<%@ Page Language="C#" Inherits="MivaTo.Default" %>
<html>
<body>
    <form id="form1" runat="server"></form>
</body>
</html>
