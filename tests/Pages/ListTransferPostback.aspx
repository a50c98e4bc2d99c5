<%@ Page Language="C#" %>
<%@ Register Assembly="pelbeDex.UI" Namespace="pelbeDex.UI" TagPrefix="pdx" %>
<script runat="server">
    void Log(string name, ListTransferEventArgs e)
    {
        Events.Text += name + ": " + e.Item.Text + "<br />";
    }

    void Moved(object sender, ListTransferEventArgs e) { Log("ItemMoved", e); }
    void Copied(object sender, ListTransferEventArgs e) { Log("ItemCopied", e); }
    void Deleted(object sender, ListTransferEventArgs e) { Log("ItemDeleted", e); }

    void Page_PreRender(object sender, EventArgs e)
    {
        Lists.Text = "From: " + Text(From.Items) + " To: " + Text(To.Items);
    }

    string Text(ListItemCollection items)
    {
        string text = "";
        foreach (ListItem item in items) text += item.Text + (item.Selected ? "*" : "") + ",";
        return text;
    }
</script>
<html>
<head><title>ListTransfer by postback</title></head>
<body>
<form id="form1" runat="server">
    <table><tr><td>
    <asp:ListBox ID="From" runat="server" SelectionMode="Multiple" Rows="6">
        <asp:ListItem Value="1">Apple</asp:ListItem>
        <asp:ListItem Value="2">Banana</asp:ListItem>
        <asp:ListItem Value="3">Cherry</asp:ListItem>
        <asp:ListItem Value="4">Date</asp:ListItem>
    </asp:ListBox>
    </td><td>
    <pdx:ListTransfer ID="Up" runat="server" TransferType="Up" TransferFromID="From" Text="Up" EnableClientScript="false" OnItemMoved="Moved" /><br />
    <pdx:ListTransfer ID="Down" runat="server" TransferType="Down" TransferFromID="From" ImageUrl="~/images/down.svg" Text="Down" EnableClientScript="false" OnItemMoved="Moved" /><br />
    <pdx:ListTransfer ID="Delete" runat="server" TransferType="Delete" TransferFromID="From" Text="Delete" EnableClientScript="false" OnItemDeleted="Deleted" /><br />
    <pdx:ListTransfer ID="Move" runat="server" TransferType="Control" TransferFromID="From" TransferToID="To" Text="Move &gt;" EnableClientScript="false" OnItemMoved="Moved" /><br />
    <pdx:ListTransfer ID="Off" runat="server" TransferType="Up" TransferFromID="From" Text="Off" Enabled="false" EnableClientScript="false" /><br />
    <pdx:ListTransfer ID="Copy" runat="server" TransferType="Control" TransferFromID="From" TransferToID="To" MakeCopy="true" Text="Copy &gt;" EnableClientScript="false" OnItemCopied="Copied" />
    </td><td>
    <asp:ListBox ID="To" runat="server" SelectionMode="Multiple" Rows="6">
        <asp:ListItem Value="5">Elderberry</asp:ListItem>
    </asp:ListBox>
    </td></tr></table>
    <asp:Button ID="Submit" runat="server" Text="Post back" />
    <p><asp:Label ID="Lists" runat="server" EnableViewState="false" /></p>
    <p><asp:Label ID="Events" runat="server" EnableViewState="false" /></p>
</form>
</body>
</html>
