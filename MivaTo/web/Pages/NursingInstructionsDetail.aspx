<%@ Page Language="C#" Inherits="MivaTo.NursingInstructionsDetail" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Nursing Instruction</title>
</head>
<body>
    <form id="frmNursingInstructionData" runat="server">
        <mt:ResidentHeader ID="ResidentHeader1" runat="server" ShowLinks="false" />
        <h3><%= HttpUtility.HtmlEncode(GetDescription()) %></h3>
        <asp:XmlDataSource ID="NursingInstructionData" runat="server" TransformFile="~/XSLT/NursingInstructions.xslt" />
        <asp:GridView ID="grdNursingInstructionData" runat="server" DataSourceID="NursingInstructionData"
            AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField HeaderText="Type" DataField="type" />
                <asp:BoundField HeaderText="Question" DataField="question" />
                <asp:BoundField HeaderText="Answer" DataField="answer" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
