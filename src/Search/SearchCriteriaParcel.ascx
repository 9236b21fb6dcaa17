<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Parcel id <wx:EditBox ID="ebQuickSearchParcelID" runat="server" Bind="Parcel.ParcelID" /></div>
<div>Parcel name <wx:EditBox ID="ebQuickSearchParcelName" runat="server" Bind="Parcel.ParcelName" /></div>
<gis:AddressCriteriaControl ID="acAddress" runat="server" Bind="Parcel.AddressParcelLinks.Address" />
<div><wx:CheckBox ID="cbQuickSearchExpireCheck" runat="server" Text="Not expired" /></div>
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
