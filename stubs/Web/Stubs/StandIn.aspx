<%-- Stand-in for the Welririx platform: the view of another module's applet (what it was given, records to choose). --%>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<head runat="server"><title>Stand-in</title></head>
<body>
<form id="form1" runat="server">
  <wx:Label ID="lblGiven" runat="server" />
  <wx:Grid ID="gridRecords" runat="server" />
  <wx:Button ID="btnOK" runat="server" Text="OK" Handler="OnOK" />
  <wx:Button ID="btnCancel" runat="server" Text="Cancel" Handler="OnCancel" />
</form>
</body>
</html>
