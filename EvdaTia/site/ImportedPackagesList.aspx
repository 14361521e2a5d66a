<%@ Page Language="C#" AutoEventWireup="true" Inherits="EvdaTia.ImportedPackagesList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Packages</title><%= ScriptHeader %></head>
<body>
  <form id="form1" runat="server">
    <input type="hidden" id="colNames" runat="server" />
    <p><asp:Label ID="lblInfo" runat="server" /></p>
    <table id="lstPackages" class="dg-grid" data-cols-from="colNames"></table>
    <asp:Button ID="btnImport" runat="server" OnClientClick="location.href='ImportPackage.aspx'; return false;" />
    <asp:Button ID="btnClose" runat="server" OnClientClick="window.close(); return false;" />
  </form>
</body>
</html>
