<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Incident key <wx:EditBox ID="ebQuickSearchIncidentKey" runat="server" Bind="Incident.IncidentKey" /></div>
<div>Incident type <wx:EditBox ID="ebQuickSearchIncidentType" runat="server" Bind="Incident.IncidentType" /></div>
<div>Status <wx:EditBox ID="ebQuickSearchStatus" runat="server" Bind="Incident.Status" /></div>
<gis:AddressCriteriaControl ID="acAddress" runat="server" Bind="Incident.Address" />
<div><wx:CheckBox ID="cbQuickSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
