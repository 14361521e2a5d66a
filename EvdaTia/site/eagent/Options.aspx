<%@ Page Language="C#" AutoEventWireup="true" Inherits="EvdaTia.eAgentUI.Options" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>e-agent</title><%= ScriptHeader %></head>
<body>
  <form id="frmOptions" runat="server">
    <div><a id="tabEmailSettings" runat="server" href="#email"></a> | <a id="tabEngineSettings" runat="server" href="#engines"></a> | <a id="tabActivityLogSettings" runat="server" href="#log"></a></div>
    <fieldset id="email">
      <legend id="lgEmail" runat="server"></legend>
      <p><span id="spnEmailHelpText" runat="server"></span></p>
      <table>
        <tr><td><span id="lblSMTPServer" runat="server"></span></td><td><input type="text" id="txtSMTPServer" runat="server" /></td></tr>
        <tr><td><span id="lblSMTPPort" runat="server"></span></td><td><input type="text" id="calcSMTPPort" runat="server" class="dg-calc" /></td></tr>
        <tr><td></td><td><input type="checkbox" id="chkSSL" runat="server" /><span id="lblSSLText" runat="server"></span></td></tr>
        <tr><td></td><td><input type="checkbox" id="chkAuth" runat="server" /><span id="lblAuthText" runat="server"></span></td></tr>
        <tr><td><span id="lblSMTPUserName" runat="server"></span></td><td><input type="text" id="txtSMTPUserName" runat="server" /></td></tr>
        <tr><td><span id="lblSMTPPassword" runat="server"></span></td><td><input type="password" id="txtSMTPPassword" runat="server" /></td></tr>
        <tr><td></td><td><input type="checkbox" id="chkSMTPSPA" runat="server" /><span id="lblSMTPSPAText" runat="server"></span></td></tr>
        <tr><td><span id="lblSenderAddress" runat="server"></span></td><td><input type="text" id="txtSenderAddress" runat="server" /></td></tr>
      </table>
      <input type="button" id="btnTest" runat="server" />
    </fieldset>
    <fieldset id="engines"><p><span id="spnEngineHelpText" runat="server"></span></p><table id="engineList" class="dg-grid"></table></fieldset>
    <p><input type="button" id="btnOk" runat="server" /> <input type="button" id="btnCancel" runat="server" /></p>
  </form>
</body>
</html>
