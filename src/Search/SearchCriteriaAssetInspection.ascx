<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Asset type <wx:AssetControl ID="acQuickSearchAssetInspection" runat="server" /></div>
<div>Inspected by <wx:EditBox ID="ebQuickSearchInspectedBy" runat="server" Bind="AssetInspection.InspectedBy" /></div>
<div>Condition <wx:EditBox ID="ebQuickSearchCondition" runat="server" Bind="AssetInspection.Condition" /></div>
<div><wx:CheckBox ID="cbQuickSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
