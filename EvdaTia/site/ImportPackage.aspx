<%@ Page Language="C#" AutoEventWireup="true" Inherits="EvdaTia.ImportPackage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Import package</title><%= ScriptHeader %></head>
<body>
  <form id="form1" runat="server" enctype="multipart/form-data">
    <p><asp:Label ID="lblInfo" runat="server" /></p>
    <asp:FileUpload ID="upload" runat="server" />
    <asp:Button ID="btnUpload" runat="server" OnClick="btnUpload_Click" />
    <asp:Button ID="btnCancel" runat="server" OnClientClick="window.close(); return false;" />
  </form>
</body>
</html>
