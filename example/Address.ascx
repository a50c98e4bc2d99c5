<%@ Control Language="C#" %>
<asp:TextBox ID="Email" runat="server" />
