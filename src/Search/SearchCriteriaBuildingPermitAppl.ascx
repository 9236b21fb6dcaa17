<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Application no. <wx:EditBox ID="ebQuickSearchApNumber" runat="server" Bind="BuildingApplication.ApplicationNumber" /></div>
<div>Ap name <wx:EditBox ID="ebQuickSearchApName" runat="server" Bind="BuildingApplication.ApplicationName" /></div>
<div>Status <wx:EditBox ID="ebQuickSearchStatus" runat="server" Bind="BuildingApplication.Status" /></div>
<gis:AddressCriteriaControl ID="acAddress" runat="server" Bind="BuildingApplication.Address" />
<div><wx:CheckBox ID="cbQuickSearchExpireCheck" runat="server" Text="Not expired" /></div>
<div><wx:CheckBox ID="cbQuickSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
