<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.Buffer" %>
<html>
<head runat="server"><title>Buffer</title></head>
<body>
<form id="form1" runat="server">
  <wx:NavigationBar ID="NavigationBar1" runat="server" Text="Buffer" />
  <div>Layer <wx:DropDownBox ID="ddLayer" runat="server" /></div>
  <div>Distance <wx:EditBox ID="ebDistance" runat="server" /> <wx:Label ID="lblUnit" runat="server" /></div>
  <wx:Button ID="Button2" runat="server" Text="OK" Handler="OnClickBufferOK" />
  <wx:Button ID="Button3" runat="server" Text="Close" Handler="OnClickBufferClose" />
  <wx:Button ID="Button4" runat="server" Text="Help" />
</form>
</body>
</html>
