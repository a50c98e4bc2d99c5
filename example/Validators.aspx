<%@ Page Language="C#" %>
<%@ Register Assembly="pelbeDex.UI" Namespace="pelbeDex.UI" TagPrefix="pdx" %>
<%@ Register Src="~/Address.ascx" TagName="Address" TagPrefix="ex" %>
<script runat="server">
    void CheckName(object source, ServerValidateEventArgs args)
    {
        args.IsValid = args.Value != "nobody";
    }

    void Page_PreRender(object sender, EventArgs e)
    {
        Result.Text = IsPostBack ? "IsValid: " + IsValid : "";
    }
</script>
<html>
<head><title>Validators</title></head>
<body>
<form id="form1" runat="server">
    <asp:Panel ID="Outer" runat="server">
        <ex:Address ID="Home" runat="server" />
    </asp:Panel>
    <pdx:RequiredFieldValidator ID="EmailRequired" runat="server" ControlToValidate="Email" ErrorMessage="Email is required" Display="Dynamic" />
    <pdx:RegularExpressionValidator ID="EmailFormat" runat="server" ControlToValidate="Email" ValidationExpression="[^@ ]+@[^@ ]+" ErrorMessage="Email is not valid" Display="Dynamic" />
    <br />
    <asp:TextBox ID="Name" runat="server" />
    <pdx:CustomValidator ID="NameCheck" runat="server" ControlToValidate="Name" OnServerValidate="CheckName" ErrorMessage="Name is refused" Display="Dynamic" />
    <br />
    <asp:Button ID="Submit" runat="server" Text="Submit" />
    <p><asp:Label ID="Result" runat="server" /></p>
</form>
</body>
</html>
