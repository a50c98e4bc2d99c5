<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Register Assembly="pelbeDex.UI.Compatibility" Namespace="pelbeDex.UI.Compatibility" TagPrefix="pdc" %>
<script runat="server">
    void Page_PreRender(object sender, EventArgs e)
    {
        Lists.Text = "From: " + Text(From.Items) + " To: " + Text(To.Items) + " at " + DateTime.Now.Ticks;
    }

    string Text(ListItemCollection items)
    {
        string text = "";
        foreach (ListItem item in items) text += item.Text + ",";
        return text;
    }
</script>
<html>
<head><title>UpdatePanel</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="Scripts" runat="server" EnablePartialRendering="true" />
    <asp:UpdatePanel ID="Panel" runat="server">
        <ContentTemplate>
            <asp:ListBox ID="From" runat="server" SelectionMode="Multiple" Rows="5">
                <asp:ListItem Value="1">Apple</asp:ListItem>
                <asp:ListItem Value="2">Banana</asp:ListItem>
                <asp:ListItem Value="3">Cherry</asp:ListItem>
            </asp:ListBox>
            <asp:ListBox ID="To" runat="server" SelectionMode="Multiple" Rows="5" />
            <%-- In a template, a ListTransfer comes after its lists: it finds them in OnInit. --%>
            <pdc:ListTransfer ID="Up" runat="server" TransferType="Up" TransferFromID="From" Text="Up" />
            <pdc:ListTransfer ID="Move" runat="server" TransferType="Control" TransferFromID="From" TransferToID="To" Text="Move &gt;" />
            <asp:Button ID="Submit" runat="server" Text="Post back" />
            <p><asp:Label ID="Lists" runat="server" /></p>
        </ContentTemplate>
    </asp:UpdatePanel>
    <p>Outside the panel: <%= DateTime.Now.Ticks %></p>
</form>
</body>
</html>
