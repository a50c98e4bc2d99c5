<%@ Page Language="C#" %>
<%@ Register Assembly="pelbeDex.UI" Namespace="pelbeDex.UI" TagPrefix="pdx" %>
<script runat="server">
    // ?target=<ID> names the MoveToControls entry of Left: Missing, Plain (a ListBox) or Other (no client script).
    void Page_Load(object sender, EventArgs e)
    {
        MoveToControl target = new MoveToControl();
        target.ControlID = Request.QueryString["target"];
        target.Text = "Move";
        Left.MoveToControls.Add(target);
    }
</script>
<html>
<head><title>OrderedListBox checks</title></head>
<body>
<form id="form1" runat="server">
    <pdx:OrderedListBox ID="Left" runat="server"><asp:ListItem>Apple</asp:ListItem></pdx:OrderedListBox>
    <pdx:OrderedListBox ID="Other" runat="server" EnableClientScript="false" />
    <asp:ListBox ID="Plain" runat="server" />
</form>
</body>
</html>
