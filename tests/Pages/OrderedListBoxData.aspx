<%@ Page Language="C#" %>
<%@ Register Assembly="pelbeDex.UI" Namespace="pelbeDex.UI" TagPrefix="pdx" %>
<script runat="server">
    // ?sort=<SortType> sorts Fruits; ?external=1 uses an external script for both lists.
    void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["external"] == "1")
        {
            Fruits.UseExternalResource = People.UseExternalResource = true;
            Fruits.ExternalResourcePath = People.ExternalResourcePath = "~/scripts/OrderedListBox.js";
        }

        if (!IsPostBack)
        {
            System.Data.DataTable fruits = new System.Data.DataTable();
            fruits.Columns.Add("Name");
            fruits.Columns.Add("Code");
            fruits.Rows.Add("Cherry", "c");
            fruits.Rows.Add("Apple", "b");
            fruits.Rows.Add("Banana", "a");
            Fruits.DataSource = fruits;
            Fruits.DataBind();

            System.Data.DataSet data = new System.Data.DataSet();
            data.Tables.Add(new System.Data.DataTable("Other"));
            System.Data.DataTable people = data.Tables.Add("People");
            people.Columns.Add("First");
            people.Columns.Add("Last");
            people.Columns.Add("Id");
            people.Rows.Add("Ada", "Lovelace", "1");
            people.Rows.Add("Alan", "Turing", "2");
            People.DataSource = data;
            People.DataBind();

            if (Request.QueryString["sort"] != null)
            {
                Fruits.SortOrder = (SortType)Enum.Parse(typeof(SortType), Request.QueryString["sort"]);
                Fruits.Sort();
            }

            Fruits.SelectItemByText("Apple");
            People.SelectItemByValue("2");
            Found.Text = "ItemExists: " + Fruits.ItemExists("a") + " " + Fruits.ItemExists("Banana") + " "
                + Fruits.ItemExists("Banana", false) + " " + Fruits.ItemExists("a", false);
        }
    }

    void Changed(object sender, EventArgs e)
    {
        Found.Text = "SelectedIndexChanged: " + Fruits.SelectedItem.Text;
    }

    void Page_PreRender(object sender, EventArgs e)
    {
        Lists.Text = "Fruits: " + Text(Fruits.Items) + " People: " + Text(People.Items);
    }

    string Text(ListItemCollection items)
    {
        string text = "";
        foreach (ListItem item in items) text += item.Text + "=" + item.Value + (item.Selected ? "*" : "") + ",";
        return text;
    }
</script>
<html>
<head><title>OrderedListBox data</title></head>
<body>
<form id="form1" runat="server">
    <pdx:OrderedListBox ID="Fruits" runat="server" DataTextField="Name" DataValueField="Code" AutoPostBack="true" OnSelectedIndexChanged="Changed" />
    <pdx:OrderedListBox ID="People" runat="server" DataMember="People" DataTextFields="First,Last" DataTextFormatString="{1}, {0}" DataValueField="Id" />
    <p><asp:Label ID="Lists" runat="server" EnableViewState="false" /></p>
    <p><asp:Label ID="Found" runat="server" EnableViewState="false" /></p>
</form>
</body>
</html>
