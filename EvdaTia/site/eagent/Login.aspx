<%@ Page Language="C#" AutoEventWireup="true" Inherits="EvdaTia.eAgentUI.Login" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>e-agent</title><%= ScriptHeader %></head>
<body>
  <form id="frmLogin" runat="server">
    <table>
      <tr><td><span id="lblUserID" runat="server"></span></td><td><asp:TextBox ID="txtUserID" runat="server" /></td></tr>
      <tr><td><span id="lblPassword" runat="server"></span></td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
      <tr><td><span id="lblServer" runat="server"></span></td><td><asp:DropDownList ID="ddlServer" runat="server" /></td></tr>
      <tr><td><span id="lblCompany" runat="server"></span></td><td><asp:TextBox ID="txtCompany" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnOk" runat="server" OnClick="btnOk_Click" />
    <asp:Literal ID="litError" runat="server" />
    <p><asp:Literal ID="litInfo" runat="server" /></p>
  </form>
</body>
</html>
