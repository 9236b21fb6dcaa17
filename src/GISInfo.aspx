<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.GISInfo" %>
<html>
<head runat="server"><title>GIS information</title></head>
<body>
<form id="form1" runat="server">
  <wx:NavigationBar ID="NavigationBar1" runat="server" Text="GIS information" />
  <wx:Grid ID="gridGISInfo" runat="server">
    <wx:GridColumn ID="colName" runat="server" Text="Name" />
    <wx:GridColumn ID="colValue" runat="server" Text="Value" />
  </wx:Grid>
  <wx:Button ID="Button2" runat="server" Text="Close" Handler="CloseView" />
  <wx:Button ID="Button3" runat="server" Text="Help" />
</form>
</body>
</html>
