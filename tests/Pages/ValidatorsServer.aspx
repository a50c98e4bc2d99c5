<%@ Page Language="C#" %>
<%@ Register Assembly="pelbeDex.UI" Namespace="pelbeDex.UI" TagPrefix="pdx" %>
<%@ Register Src="~/Address.ascx" TagName="Address" TagPrefix="ex" %>
<script runat="server">
    // The validators check on the server only; ?missing=1 points one at an ID found nowhere.
    void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["missing"] == "1")
        {
            EmailRequired.ControlToValidate = "Nowhere";
        }
    }

    void CheckEmail(object source, ServerValidateEventArgs args)
    {
        args.IsValid = !args.Value.EndsWith("@example.invalid");
    }

    void Page_PreRender(object sender, EventArgs e)
    {
        Result.Text = IsPostBack ? "IsValid: " + IsValid : "";
    }
</script>
<html>
<head><title>Validators on the server</title></head>
<body>
<form id="form1" runat="server">
    <asp:Panel ID="Outer" runat="server"><ex:Address ID="Home" runat="server" /></asp:Panel>
    <pdx:RequiredFieldValidator ID="EmailRequired" runat="server" ControlToValidate="Email" ErrorMessage="Email is required" EnableClientScript="false" />
    <pdx:RegularExpressionValidator ID="EmailFormat" runat="server" ControlToValidate="Email" ValidationExpression="[^@ ]+@[^@ ]+" ErrorMessage="Email is not valid" EnableClientScript="false" />
    <pdx:CustomValidator ID="EmailRefused" runat="server" ControlToValidate="Email" OnServerValidate="CheckEmail" ErrorMessage="Email is refused" EnableClientScript="false" />
    <asp:Button ID="Submit" runat="server" Text="Submit" />
    <p><asp:Label ID="Result" runat="server" /></p>
</form>
</body>
</html>
