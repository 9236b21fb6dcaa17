<%-- Stand-in for the Welririx platform: the CRM module's Schedule Inspection popup, opened by the map's BrowserApplet. --%>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<head runat="server"><title>Schedule Inspection</title></head>
<body>
<form id="form1" runat="server">
  <div>Schedule on <wx:EditBox ID="ebScheduleOn" runat="server" /> <asp:CompareValidator ID="cvScheduleOn" runat="server" ControlToValidate="ebScheduleOn" Operator="DataTypeCheck" Type="Date" ErrorMessage="Enter a date." EnableClientScript="false" Display="Dynamic" /></div>
  <wx:Button ID="btnOK" runat="server" Text="OK" Handler="OnSchedule" />
  <wx:Button ID="btnCancel" runat="server" Text="Cancel" Handler="ClosePopupNoAction" />
</form>
</body>
</html>
