<%@ Page Language="C#" AutoEventWireup="true" Inherits="EvdaTia.Install" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Install</title><%= ScriptHeader %></head>
<body>
  <form id="form1" runat="server">
    <asp:Literal ID="litInstall" runat="server" />
  </form>
</body>
</html>
