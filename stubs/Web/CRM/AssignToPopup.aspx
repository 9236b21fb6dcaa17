<%-- Stand-in for the Welririx platform: the CRM module's Assign Inspector popup, opened by the map's BrowserApplet. --%>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<head runat="server"><title>Assign Inspector</title></head>
<body>
<form id="form1" runat="server">
  <div>Assign to <wx:EditBox ID="ebAssignTo" runat="server" /> <asp:RequiredFieldValidator ID="rfvAssignTo" runat="server" ControlToValidate="ebAssignTo" ErrorMessage="Enter whom to assign." EnableClientScript="false" Display="Dynamic" /></div>
  <div>Schedule on <wx:EditBox ID="ebScheduleOn" runat="server" /> <asp:CompareValidator ID="cvScheduleOn" runat="server" ControlToValidate="ebScheduleOn" Operator="DataTypeCheck" Type="Date" ErrorMessage="Enter a date." EnableClientScript="false" Display="Dynamic" /></div>
  <wx:Button ID="btnOK" runat="server" Text="OK" Handler="OnAssignTo" />
  <wx:Button ID="btnCancel" runat="server" Text="Cancel" Handler="ClosePopupNoAction" />
</form>
</body>
</html>
