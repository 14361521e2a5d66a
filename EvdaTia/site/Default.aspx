<%@ Page Language="C#" AutoEventWireup="true" Inherits="EvdaTia.Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>JalviVio</title><%= ScriptHeader %></head>
<body>
  <form id="form1" runat="server">
    <asp:Literal ID="litInfo" runat="server" />
  </form>
</body>
</html>
