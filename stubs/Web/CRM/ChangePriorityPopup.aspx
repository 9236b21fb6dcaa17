<%-- Stand-in for the Welririx platform: the CRM module's Change Priority popup, opened by the map's BrowserApplet. --%>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<head runat="server"><title>Change Priority</title></head>
<body>
<form id="form1" runat="server">
  <div>New priority <wx:EditBox ID="ebNewPriority" runat="server" /> <asp:RequiredFieldValidator ID="rfvNewPriority" runat="server" ControlToValidate="ebNewPriority" ErrorMessage="Enter the new priority." EnableClientScript="false" Display="Dynamic" /></div>
  <wx:Button ID="btnOK" runat="server" Text="OK" Handler="OnChangePri" />
  <wx:Button ID="btnCancel" runat="server" Text="Cancel" Handler="ClosePopupNoAction" />
</form>
</body>
</html>
