<%@ Page Language="C#" AutoEventWireup="true" Inherits="About" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>О программе</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="vers" runat="server" />
    </form>
</body>
</html>
