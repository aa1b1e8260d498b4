<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login" %>
<%-- A stand-in for the organisation's sign-in: the name typed here becomes the signed-in user, with no password. --%>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Вход</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="TextBox1" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="Войти" OnClick="Button1_Click" />
    </form>
</body>
</html>
