<%-- Stand-in for the Welririx platform: the CRM module's Change Responsibility popup, opened by the map's BrowserApplet. --%>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<head runat="server"><title>Change Responsibility</title></head>
<body>
<form id="form1" runat="server">
  <div>New responsibility <wx:EditBox ID="ebNewResp" runat="server" /> <asp:RequiredFieldValidator ID="rfvNewResp" runat="server" ControlToValidate="ebNewResp" ErrorMessage="Enter the new responsibility." EnableClientScript="false" Display="Dynamic" /></div>
  <wx:Button ID="btnOK" runat="server" Text="OK" Handler="OnChangeResp" />
  <wx:Button ID="btnCancel" runat="server" Text="Cancel" Handler="ClosePopupNoAction" />
</form>
</body>
</html>
