<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Asset type <wx:AssetControl ID="acQuickSearch" runat="server" /></div>
<div>Asset id <wx:EditBox ID="ebQuickSearchAssetID" runat="server" Bind="Asset.ID" /></div>
<div>Description <wx:EditBox ID="ebQuickSearchDescription" runat="server" Bind="Asset.Description" /></div>
<gis:AddressCriteriaControl ID="acAddress" runat="server" Bind="Asset.Address" />
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
