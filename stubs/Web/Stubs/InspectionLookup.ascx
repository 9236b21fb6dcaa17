<%-- Stand-in for the Welririx platform: the view of the asset module's inspection lookup (LookupServiceInspApplet): bound criteria and the results grid. --%>
<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:GroupBox ID="gbInspectionCriteria" runat="server" Text="Inspection">
  <div>Asset ID <wx:EditBox ID="ebAssetID" runat="server" Bind="AssetInspection.Asset.ID" /></div>
  <div>Inspection type <wx:EditBox ID="ebInspectionType" runat="server" Bind="AssetInspection.InspectionType.InspectionType" /></div>
  <div>Inspected by <wx:EditBox ID="ebInspectedBy" runat="server" Bind="AssetInspection.InspectedBy" /></div>
  <div>Condition <wx:EditBox ID="ebCondition" runat="server" Bind="AssetInspection.Condition" /></div>
  <div>Inspection date <wx:SearchRange ID="srInspectionDate" runat="server" Bind="AssetInspection.InspectionDate" /></div>
</wx:GroupBox>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcInspectionKey" runat="server" Bind="AssetInspection.InspectionKey" Moniker="Welririx.AssetManagement.AssetInspection" Text="Key" />
  <wx:GridColumn ID="gcAssetID" runat="server" Bind="AssetInspection.Asset.ID" Moniker="Welririx.AssetManagement.AssetInspection" Text="Asset ID" />
  <wx:GridColumn ID="gcInspectionType" runat="server" Bind="AssetInspection.InspectionType.InspectionType" Moniker="Welririx.AssetManagement.AssetInspection" Text="Inspection type" />
  <wx:GridColumn ID="gcInspectedBy" runat="server" Bind="AssetInspection.InspectedBy" Moniker="Welririx.AssetManagement.AssetInspection" Text="Inspected by" />
  <wx:GridColumn ID="gcInspectionDate" runat="server" Bind="AssetInspection.InspectionDate" Moniker="Welririx.AssetManagement.AssetInspection" Text="Date" />
  <wx:GridColumn ID="gcCondition" runat="server" Bind="AssetInspection.Condition" Moniker="Welririx.AssetManagement.AssetInspection" Text="Condition" />
</wx:Grid>
