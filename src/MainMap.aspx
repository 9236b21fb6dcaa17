<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.MainMap" %>
<html>
<head runat="server"><title>Map</title></head>
<body>
<form id="form1" runat="server">
  <wx:NavigationBar ID="NavigationBar1" runat="server" />
  <wx:Button ID="btnMyWelririx" runat="server" Text="My Welririx" Handler="OnClickMyWelririx" Visible="false" />
  <wx:Button ID="btnClose" runat="server" Text="Close" Handler="CloseNoLicense" />
  <div id="searchTypes" runat="server"></div>
  <div id="myQueries" runat="server"></div>
  <div id="searchCriteria" runat="server"></div>
  <div id="assetControlChangePosition" runat="server"><div id="assetLookup" runat="server"></div></div>
  <div id="nullAssetAppletOuter" runat="server"></div>
  <wx:Map ID="mapMain" runat="server" />
  <div id="searchResults" runat="server"></div>
</form>
</body>
</html>
