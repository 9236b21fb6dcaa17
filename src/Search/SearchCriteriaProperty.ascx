<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Property id <wx:EditBox ID="ebQuickSearchPropertyID" runat="server" Bind="PropertyInformation.PropertyID" /></div>
<div>Property name <wx:EditBox ID="ebQuickSearchPropertyName" runat="server" Bind="PropertyInformation.PropertyName" /></div>
<gis:AddressCriteriaControl ID="acAddress" runat="server" Bind="PropertyInformation.PropertyAddressLinks.AddressKey" />
<div><wx:CheckBox ID="cbQuickSearchExpireCheck" runat="server" Text="Not expired" /></div>
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
