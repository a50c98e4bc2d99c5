<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Register Assembly="pelbeDex.UI" Namespace="pelbeDex.UI" TagPrefix="pdx" %>
<script runat="server">
    // ?script=off turns client script off; ?mode=images or ?mode=buttons shows images or buttons;
    // ?align=left puts the links on the left; ?right=empty starts the right list empty.
    void Page_PreInit(object sender, EventArgs e)
    {
        foreach (OrderedListBox list in new OrderedListBox[] { Left, Right })
        {
            list.EnableClientScript = Request.QueryString["script"] != "off";
            list.DisplayAsButtons = Request.QueryString["mode"] == "buttons";
            if (Request.QueryString["align"] == "left") list.LinkAlignment = HorizontalAlignment.Left;
            if (Request.QueryString["mode"] == "images")
            {
                list.UpImageUrl = "~/images/up.svg";
                list.DownImageUrl = "~/images/down.svg";
                list.EditImageUrl = "~/images/edit.svg";
                list.DeleteImageUrl = "~/images/delete.svg";
            }
        }
    }

    void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["right"] == "empty") Right.Items.Clear();
            MoveToControl toRight = new MoveToControl();
            toRight.ControlID = "Right";
            toRight.Text = "Move to Right";
            Left.MoveToControls.Add(toRight);

            MoveToControl toLeft = new MoveToControl();
            toLeft.ControlID = "Left";
            toLeft.Text = "Copy to Left";
            toLeft.MakeCopy = true;
            Right.MoveToControls.Add(toLeft);
        }
    }

    void Log(string name, OrderedListBoxEventArgs e)
    {
        Events.Text += name + ": " + e.Item.Text + " (" + e.List.ID + ")<br />";
    }

    void Moved(object sender, OrderedListBoxEventArgs e) { Log("ItemMoved", e); }
    void Copied(object sender, OrderedListBoxEventArgs e) { Log("ItemCopied", e); }
    void Edited(object sender, OrderedListBoxEventArgs e) { Log("ItemEdited", e); }
    void Deleted(object sender, OrderedListBoxEventArgs e) { Log("ItemDeleted", e); }

    void Page_PreRender(object sender, EventArgs e)
    {
        Lists.Text = "Left: " + Text(Left.Items) + " Right: " + Text(Right.Items);
    }

    string Text(ListItemCollection items)
    {
        string text = "";
        foreach (ListItem item in items) text += item.Text + (item.Selected ? "*" : "") + ",";
        return text;
    }
</script>
<html>
<head><title>OrderedListBox modes</title></head>
<body>
<form id="form1" runat="server">
    <table><tr><td>
    <pdx:OrderedListBox ID="Left" runat="server" SelectionMode="Multiple" Rows="6" DisplayEdit="true" DisplayDelete="true"
        OnItemMoved="Moved" OnItemCopied="Copied" OnItemEdited="Edited" OnItemDeleted="Deleted">
        <asp:ListItem Value="1">Apple</asp:ListItem>
        <asp:ListItem Value="2">Banana</asp:ListItem>
        <asp:ListItem Value="3">Cherry</asp:ListItem>
        <asp:ListItem Value="4">Date</asp:ListItem>
        <asp:ListItem Value="5">Elderberry</asp:ListItem>
    </pdx:OrderedListBox>
    </td><td>
    <pdx:OrderedListBox ID="Right" runat="server" SelectionMode="Multiple" Rows="6" OnItemMoved="Moved" OnItemCopied="Copied">
        <asp:ListItem Value="6">Fig</asp:ListItem>
        <asp:ListItem Value="7">Grape</asp:ListItem>
    </pdx:OrderedListBox>
    </td></tr></table>
    <asp:Button ID="Submit" runat="server" Text="Post back" />
    <p><asp:Label ID="Lists" runat="server" /></p>
    <p><asp:Label ID="Events" runat="server" EnableViewState="false" /></p>
</form>
</body>
</html>
