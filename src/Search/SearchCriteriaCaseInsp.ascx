<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Inspection no. <wx:EditBox ID="ebQuickSearchInspNo" runat="server" Bind="Inspection.InspectionNumber" /></div>
<div>Application no. <wx:EditBox ID="ebQuickSearchApNumber" runat="server" Bind="Inspection.Application.ApplicationNumber" /></div>
<div>Inspection type <wx:EditBox ID="ebQuickSearchInspType" runat="server" Bind="Inspection.InspectionType" /></div>
<gis:AddressCriteriaControl ID="acAddress" runat="server" Bind="Inspection.Application.Address" />
<div><wx:CheckBox ID="cbQuickSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
