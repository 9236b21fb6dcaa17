<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaGIS" %>
<div>Layer <wx:DropDownBox ID="ddbGISSearchLayers" runat="server" /> <wx:Button ID="btnSelectLayer" runat="server" Text="Select" Handler="OnSelectLayerType" /></div>
<div><wx:Label ID="lblCondition" runat="server" Text="Condition" />
  <wx:DropDownBox ID="ddbGISSearchAttribute" runat="server" />
  <wx:DropDownBox ID="ddbGISSearchOperation" runat="server">
    <wx:DropDownItem runat="server" Text="=" Value="=" />
    <wx:DropDownItem runat="server" Text="<>" Value="<>" />
    <wx:DropDownItem runat="server" Text=">" Value=">" />
    <wx:DropDownItem runat="server" Text=">=" Value=">=" />
    <wx:DropDownItem runat="server" Text="<" Value="<" />
    <wx:DropDownItem runat="server" Text="<=" Value="<=" />
    <wx:DropDownItem runat="server" Text="LIKE" Value="LIKE" />
  </wx:DropDownBox>
  <wx:EditBox ID="ebSingleFilterPredicate" runat="server" />
  <wx:Button ID="btnAddSingleGISFilter" runat="server" Text="Add" Handler="OnGISAddFilter" /></div>
<div><wx:Label ID="lblCQLFilters" runat="server" Text="Filter" /> <wx:EditBox ID="ebFullGISFilter" runat="server" /></div>
