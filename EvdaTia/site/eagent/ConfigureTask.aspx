<%@ Page Language="C#" AutoEventWireup="true" Inherits="EvdaTia.eAgentUI.ConfigureTask" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>e-agent</title><%= ScriptHeader %><asp:Literal ID="litHead" runat="server" /></head>
<body>
  <form id="frmConfigureTask" runat="server" enctype="multipart/form-data">
    <asp:Label ID="lblInfo" runat="server" />
    <table id="tblHeader" runat="server">
      <tr><td><span id="lbl_txtTaskName" runat="server"></span></td><td><input type="text" id="txtTaskName" runat="server" /></td></tr>
      <tr><td><span id="lbl_selEngines" runat="server"></span></td><td><select id="selEngines" runat="server"></select><asp:Label ID="lblEngineErr" runat="server" /></td></tr>
      <tr><td><span id="lbl_selUser" runat="server"></span></td><td><select id="selUser" runat="server"></select></td></tr>
      <tr><td></td><td><input type="checkbox" id="chkEnabled" runat="server" /><span id="spnChkEnabledLbl" runat="server"></span></td></tr>
    </table>
    <asp:Literal ID="litBody" runat="server" />
    <p><input type="submit" id="btnOk" runat="server" /> <input type="button" id="btnCancel" runat="server" onclick="location.href='Default.aspx'" /></p>
  </form>
</body>
</html>
