<%@ Page Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.IdentifyAll" %>
<html>
<head runat="server"><title>Identify all</title></head>
<body>
<form id="form1" runat="server">
  <wx:NavigationBar ID="NavigationBar1" runat="server" Text="Identify all" />
  <wx:Splitter ID="Splitter1" runat="server">
    <wx:GroupBox ID="gbTree" runat="server" Text="Features">
      <wx:Tree ID="trIdentifyAllTree" runat="server" RootText="Root" NodeHandler="DisplayNodeGrid" />
    </wx:GroupBox>
    <wx:GroupBox ID="gbGrid" runat="server" Text="Attributes">
      <wx:Grid ID="gdGISResult" runat="server">
        <wx:GridColumn ID="gcAttribute" runat="server" Text="Attribute" />
        <wx:GridColumn ID="gcValue" runat="server" Text="Value" />
      </wx:Grid>
    </wx:GroupBox>
  </wx:Splitter>
  <wx:Button ID="Button2" runat="server" Text="Close" Handler="CloseView" />
  <wx:Button ID="Button3" runat="server" Text="Help" />
</form>
</body>
</html>
