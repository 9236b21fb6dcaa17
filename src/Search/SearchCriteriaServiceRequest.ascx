<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Request no. <wx:EditBox ID="ebQuickSearchSRNum" runat="server" Bind="ServiceRequest.ServiceRequestNumber" /></div>
<div>Request type <wx:EditBox ID="ebQuickSearchReqType" runat="server" Bind="ServiceRequest.RequestType" /></div>
<div>Priority <wx:EditBox ID="ebQuickSearchPriority" runat="server" Bind="ServiceRequest.Priority" /></div>
<gis:AddressCriteriaControl ID="acAddress" runat="server" Bind="ServiceRequest.Address" />
<div><wx:CheckBox ID="cbQuickSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
