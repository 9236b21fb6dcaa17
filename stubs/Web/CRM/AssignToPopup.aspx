<%-- Stand-in for the Welririx platform: the CRM module's Assign Inspector popup, opened by the map's BrowserApplet. --%>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<head runat="server"><title>Assign Inspector</title></head>
<body>
<form id="form1" runat="server">
  <div>Assign to <wx:EditBox ID="ebAssignTo" runat="server" /></div>
  <div>Schedule on <wx:EditBox ID="ebScheduleOn" runat="server" /></div>
  <wx:Button ID="btnOK" runat="server" Text="OK" Handler="OnAssignTo" />
  <wx:Button ID="btnCancel" runat="server" Text="Cancel" Handler="ClosePopupNoAction" />
</form>
</body>
</html>
