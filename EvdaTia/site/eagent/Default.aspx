<%@ Page Language="C#" AutoEventWireup="true" Inherits="EvdaTia.eAgentUI.Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>e-agent</title><%= ScriptHeader %></head>
<body>
  <form id="frmMain" runat="server">
    <div class="dg-toolbar">
      <a href="#" data-act="new"><span id="spnNew" runat="server"></span></a> |
      <a href="#" data-act="run"><span id="spnRun" runat="server"></span></a> |
      <a href="#" data-act="delete"><span id="spnDelete" runat="server"></span></a> |
      <a href="#" data-act="refresh"><span id="spnRefresh" runat="server"></span></a> |
      <a href="#" data-act="toggle-suspended"><span id="spnSuspend" runat="server"></span></a> |
      <a href="#" data-act="options"><span id="spnOptions" runat="server"></span></a> |
      <a href="<%= HelpURL %>" target="_blank"><span id="spnHelp" runat="server"></span></a> |
      <a href="Login.aspx"><span id="spnClose" runat="server"></span></a>
    </div>
    <div id="taskMsg"></div>
    <table id="taskList" class="dg-grid"></table>
  </form>
</body>
</html>
