<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Регистрация документов</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Panel ID="Panel3" runat="server">
        <asp:DropDownList ID="DropDownList2" runat="server" AutoPostBack="true" DataSourceID="SqlDataSource4"
            DataTextField="naim" DataValueField="naim" AppendDataBoundItems="true" OnSelectedIndexChanged="DropDownList2_SelectedIndexChanged">
            <asp:ListItem Text="" Value="" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="SqlDataSource4" runat="server" ConnectionString="<%$ ConnectionStrings:DefaultConnection %>"
            ProviderName="<%$ ConnectionStrings:DefaultConnection.ProviderName %>" SelectCommand="SELECT naim FROM rekv ORDER BY naim" />
        <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged">
            <asp:ListItem>Входящие</asp:ListItem>
            <asp:ListItem>Исходящие</asp:ListItem>
            <asp:ListItem>Внутренние</asp:ListItem>
        </asp:DropDownList>
        <asp:DropDownList ID="DropDownList3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList3_SelectedIndexChanged">
            <asp:ListItem>Все</asp:ListItem>
            <asp:ListItem>Не исполненные</asp:ListItem>
            <asp:ListItem>На контроле</asp:ListItem>
            <asp:ListItem>Исполненные</asp:ListItem>
        </asp:DropDownList>
        <asp:TextBox ID="TextBox1" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="Найти" OnClick="SearchBase" />
        <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="nom"
            AutoGenerateSelectButton="true" SelectedRowStyle-BackColor="LightBlue" OnSelectedIndexChanged="GridView_SelectedIndexChanged" />
        <asp:Button ID="Button2" runat="server" Text="Скачать файл" OnClick="SaveFileFSFile" />
        <asp:GridView ID="GridView2" runat="server" DataSourceID="SqlDataSource2" DataKeyNames="nomis" Visible="false"
            AutoGenerateSelectButton="true" SelectedRowStyle-BackColor="LightBlue" OnSelectedIndexChanged="GridView_SelectedIndexChanged" />
        <asp:Button ID="Button3" runat="server" Text="Скачать файл" OnClick="SaveFileFS1File" />
        <asp:GridView ID="GridView3" runat="server" DataSourceID="SqlDataSource3" DataKeyNames="nomis" Visible="false"
            AutoGenerateSelectButton="true" SelectedRowStyle-BackColor="LightBlue" OnSelectedIndexChanged="GridView_SelectedIndexChanged" />
        <asp:Button ID="Button4" runat="server" Text="Скачать файл" OnClick="SaveFileFS2File" />
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:DefaultConnection %>"
            ProviderName="<%$ ConnectionStrings:DefaultConnection.ProviderName %>" CancelSelectOnNullParameter="false"
            SelectCommand="SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nom DESC">
            <SelectParameters>
                <asp:SessionParameter Name="bassa" SessionField="baas" />
                <asp:SessionParameter Name="uusa" SessionField="usverr" />
                <asp:SessionParameter Name="adda" SessionField="aad" />
                <asp:SessionParameter Name="serch" SessionField="serr" ConvertEmptyStringToNull="false" />
            </SelectParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:DefaultConnection %>"
            ProviderName="<%$ ConnectionStrings:DefaultConnection.ProviderName %>" CancelSelectOnNullParameter="false"
            SelectCommand="SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC">
            <SelectParameters>
                <asp:SessionParameter Name="bassa" SessionField="baas" />
                <asp:SessionParameter Name="uusa" SessionField="usverr" />
                <asp:SessionParameter Name="adda" SessionField="aad" />
                <asp:SessionParameter Name="serch" SessionField="serr" ConvertEmptyStringToNull="false" />
            </SelectParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="SqlDataSource3" runat="server" ConnectionString="<%$ ConnectionStrings:DefaultConnection %>"
            ProviderName="<%$ ConnectionStrings:DefaultConnection.ProviderName %>" CancelSelectOnNullParameter="false"
            SelectCommand="SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC">
            <SelectParameters>
                <asp:SessionParameter Name="bassa" SessionField="baas" />
                <asp:SessionParameter Name="uusa" SessionField="usverr" />
                <asp:SessionParameter Name="adda" SessionField="aad" />
                <asp:SessionParameter Name="serch" SessionField="serr" ConvertEmptyStringToNull="false" />
            </SelectParameters>
        </asp:SqlDataSource>
    </asp:Panel>
    <asp:Panel ID="Panel4" runat="server" />
    <asp:Panel ID="Panel5" runat="server" />
    <asp:Panel ID="Panel6" runat="server" />
    </form>
</body>
</html>
