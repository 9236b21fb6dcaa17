<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaAsset" %>
<wx:UserControlContainer ID="uccAdvancedAssetLookup" runat="server" AppletMoniker="Welririx.AssetManagement.AssetLookupApplet" />
<wx:UserControlContainer ID="uccSearchParams" runat="server" />
<wx:UserControlContainer ID="uccSearchGrid" runat="server" />
