<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Work order no. <wx:EditBox ID="ebQuickSearchWONumber" runat="server" Bind="WorkOrder.WorkOrderKey" /></div>
<div>Activity <wx:EditBox ID="ebQuickSearchActivity" runat="server" Bind="WorkOrder.Activity" /></div>
<div>Problem <wx:EditBox ID="ebQuickSearchProblem" runat="server" Bind="WorkOrder.Problem" /></div>
<gis:AddressCriteriaControl ID="acAddress" runat="server" Bind="WorkOrder.Address" />
<div><wx:CheckBox ID="cbQuickSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
