<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaProperty" %>
<wx:GroupBox ID="GroupBox3" runat="server" Text="Property">
  <div>Property id <wx:EditBox ID="ebPropertyID" runat="server" Bind="PropertyInformation.PropertyID" /></div>
  <div>Property name <wx:EditBox ID="ebPropertyName" runat="server" Bind="PropertyInformation.PropertyName" /></div>
  <div>Property type <wx:EditBox ID="ebPropertyType" runat="server" Bind="PropertyInformation.PropertyType.Code" /></div>
  <div><wx:CheckBox ID="cbAdvancedSearchExpireCheck" runat="server" Text="Not expired" /></div>
</wx:GroupBox>
<wx:GroupBox ID="GroupBox1" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="PropertyAddrCtrlContainer" runat="server" />
</wx:GroupBox>
<wx:GroupBox ID="gbAsset" runat="server" Text="Asset">
  <div>Asset <wx:AssetControl ID="assetControl" runat="server" /></div>
</wx:GroupBox>
<wx:GroupBox ID="GroupBox2" runat="server" Text="Parcel">
  <div>Parcel id <wx:EditBox ID="ebParcelID" runat="server" Bind="Parcel.ParcelID" /></div>
  <div>Parcel name <wx:EditBox ID="ebParcelName" runat="server" Bind="Parcel.ParcelName" /></div>
  <div>Parcel type <wx:EditBox ID="ebParcelType" runat="server" Bind="Parcel.ParcelType" /></div>
  <div>Parcel status <wx:EditBox ID="ebParcelStatus" runat="server" Bind="Parcel.ParcelStatus" /></div>
  <div>County <wx:EditBox ID="ebCounty" runat="server" Bind="Parcel.County" /></div>
  <div>Area <wx:EditBox ID="ebArea" runat="server" Bind="Parcel.Area.Code" /></div>
  <div>Subdivision <wx:EditBox ID="ebSubdivision" runat="server" Bind="Parcel.Subdivision" /></div>
  <div>Section <wx:EditBox ID="ebSection" runat="server" Bind="Parcel.Section" /></div>
  <div>Lot <wx:EditBox ID="ebLot" runat="server" Bind="Parcel.Lot" /></div>
  <div>Block <wx:EditBox ID="ebBlock" runat="server" Bind="Parcel.Block" /></div>
</wx:GroupBox>
