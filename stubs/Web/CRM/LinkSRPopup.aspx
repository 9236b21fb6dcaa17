<%-- Stand-in for the Welririx platform: the CRM module's Link Service Requests popup, opened by the map's BrowserApplet. --%>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<head runat="server"><title>Link Service Requests</title></head>
<body>
<form id="form1" runat="server">
  <div>Link to request <wx:EditBox ID="ebLinkTo" runat="server" /> <asp:RequiredFieldValidator ID="rfvLinkTo" runat="server" ControlToValidate="ebLinkTo" ErrorMessage="Enter a request number." EnableClientScript="false" Display="Dynamic" /> <wx:Button ID="btnLookup" runat="server" Text="..." Handler="OpenServiceRequestLookupLite" Source="ebLinkTo" /></div>
  <wx:Button ID="btnOK" runat="server" Text="OK" Handler="OnLinkSR" />
  <wx:Button ID="btnCancel" runat="server" Text="Cancel" Handler="ClosePopupNoAction" />
</form>
</body>
</html>
