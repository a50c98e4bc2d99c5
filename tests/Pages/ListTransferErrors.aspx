<%@ Page Language="C#" %>
<%@ Register Assembly="pelbeDex.UI" Namespace="pelbeDex.UI" TagPrefix="pdx" %>
<script runat="server">
    // ?from= and ?to= set TransferFromID and TransferToID of a Control transfer; ?client=off turns client script off.
    void Page_Load(object sender, EventArgs e)
    {
        Move.TransferFromID = Request.QueryString["from"];
        Move.TransferToID = Request.QueryString["to"];
        Move.EnableClientScript = Request.QueryString["client"] != "off";
    }
</script>
<html>
<head><title>ListTransfer checks</title></head>
<body>
<form id="form1" runat="server">
    <asp:ListBox ID="From" runat="server"><asp:ListItem>Apple</asp:ListItem></asp:ListBox>
    <asp:ListBox ID="To" runat="server" />
    <asp:TextBox ID="Text" runat="server" />
    <pdx:ListTransfer ID="Move" runat="server" TransferType="Control" Text="Move" />
</form>
</body>
</html>
