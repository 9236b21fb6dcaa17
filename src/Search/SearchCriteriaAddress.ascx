<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Address <wx:EditBox ID="ebQuickSearchAddress" runat="server" Bind="Address.Display" /></div>
<gis:AddressCriteriaControl ID="acAddress" runat="server" Bind="Address" />
<div><wx:CheckBox ID="cbQuickSearchEffectiveExpireCheck" runat="server" Text="Effective and not expired" /></div>
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
