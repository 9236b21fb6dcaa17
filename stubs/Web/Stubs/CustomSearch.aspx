<%-- Stand-in for the Welririx platform: the search window around a module's search control. --%>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<head runat="server"><title>Search</title></head>
<body>
<form id="form1" runat="server">
  <div id="customSearch" runat="server"></div>
  <wx:Button ID="btnSearch" runat="server" Text="Search" Handler="PerformSearch" />
  <wx:Button ID="btnOK" runat="server" Text="OK" Handler="OnOK" />
  <wx:Button ID="btnCancel" runat="server" Text="Cancel" Handler="OnCancel" />
</form>
</body>
</html>
