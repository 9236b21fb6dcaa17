<%-- Stand-in for the Welririx platform: the view of the asset module's lookup (AssetLookupApplet): the asset type and bound criteria. --%>
<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Asset type <wx:DropDownBox ID="SearchCombo_ddbAssetType" runat="server" /></div>
<div>Asset ID <wx:EditBox ID="ebAssetID" runat="server" Bind="Asset.ID" /></div>
<div>Description <wx:EditBox ID="ebDescription" runat="server" Bind="Asset.Description" /></div>
