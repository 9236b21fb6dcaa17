<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div id="assetResults" runat="server">
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcAssetKey" runat="server" Bind="Asset.AssetKey" Moniker="Welririx.AssetManagement.Asset" Text="Key" />
  <wx:GridColumn ID="gcAssetID" runat="server" Bind="Asset.ID" Moniker="Welririx.AssetManagement.Asset" Text="Asset ID" />
  <wx:GridColumn ID="gcAssetType" runat="server" Bind="Asset.AssetType.Description" Moniker="Welririx.AssetManagement.Asset" Text="Type" />
  <wx:GridColumn ID="gcDescription" runat="server" Bind="Asset.Description" Moniker="Welririx.AssetManagement.Asset" Text="Description" />
  <wx:GridColumn ID="gcAddress" runat="server" Bind="Asset.Address.Display" Moniker="Welririx.AssetManagement.Asset" Text="Address" />
</wx:Grid>
</div>
