<%-- Stand-in for the Welririx platform: the view of another module's applet (what it was given, records to choose, on a grid tab and a map tab that the map module's coordinator keeps in step). --%>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<head runat="server"><title>Stand-in</title></head>
<body>
<form id="form1" runat="server">
  <wx:Label ID="lblGiven" runat="server" />
  <wx:Button ID="btnGridTab" runat="server" Text="Grid" Handler="gmcRecords>OnGridTabSelected" />
  <wx:Button ID="btnMapTab" runat="server" Text="Map" Handler="gmcRecords>OnMapTabSelected" />
  <wx:Grid ID="gridRecords" runat="server" />
  <wx:Map ID="mapRecords" runat="server" />
  <gis:GridMapCoordinatorControl ID="gmcRecords" runat="server" GridID="gridRecords" MapID="mapRecords" />
  <wx:Button ID="btnOK" runat="server" Text="OK" Handler="OnOK" />
  <wx:Button ID="btnCancel" runat="server" Text="Cancel" Handler="OnCancel" />
</form>
</body>
</html>
