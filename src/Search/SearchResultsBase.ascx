<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:TabPane ID="tpSearchResults" runat="server">
  <wx:TabPage ID="Criteria" runat="server" Text="Criteria" />
  <wx:TabPage ID="List" runat="server" Text="List" />
</wx:TabPane>
<wx:Button ID="btnPerformSearch" runat="server" Text="Search" Handler="OnSearchClick|AdvancedSearch" />
<wx:Button ID="btnZoom" runat="server" Text="Show selected on map" Handler="OnZoomClick" />
