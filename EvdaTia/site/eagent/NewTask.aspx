<%@ Page Language="C#" AutoEventWireup="true" Inherits="EvdaTia.eAgentUI.NewTask" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>e-agent</title><%= ScriptHeader %></head>
<body>
  <form id="frmNewTask" runat="server">
    <p><span id="spnHelpText" runat="server"></span></p>
    <select id="selTaskType" size="15"></select>
    <p><input type="button" id="btnOk" runat="server" /> <input type="button" id="btnCancel" runat="server" /></p>
  </form>
</body>
</html>
