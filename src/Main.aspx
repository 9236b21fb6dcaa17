<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.Main" %>
<html>
<head runat="server"><title>GIS</title></head>
<body>
<form id="form1" runat="server">
  <wx:NavigationBar ID="NavigationBar1" runat="server" Text="GIS" />
</form>
</body>
</html>
