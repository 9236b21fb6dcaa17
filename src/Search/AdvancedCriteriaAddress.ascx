<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaAddress" %>
<wx:GroupBox ID="GroupBox1" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="ParcelAddrCtrlContainer" runat="server" />
  <div><wx:CheckBox ID="cbAdvancedSearchEffectiveExpireCheck" runat="server" Text="Effective and not expired" /></div>
</wx:GroupBox>
<wx:GroupBox ID="GroupBox2" runat="server" Text="Linked parcel">
  <div>Linked parcel id <wx:EditBox ID="ebLinkedParcelID" runat="server" /></div>
  <div>Linked parcel name <wx:EditBox ID="ebLinkedParcelName" runat="server" /></div>
  <div>Linked parcel type <wx:EditBox ID="ebLinkedParcelType" runat="server" /></div>
  <div>Linked parcel status <wx:EditBox ID="ebLinkedParcelStatus" runat="server" /></div>
  <div>Linked area <wx:EditBox ID="ebLinkedArea" runat="server" /></div>
  <div>Linked district <wx:EditBox ID="ebLinkedDistrict" runat="server" /></div>
  <div>Linked subdivision <wx:EditBox ID="ebLinkedSubdivision" runat="server" /></div>
  <div>Linked section <wx:EditBox ID="ebLinkedSection" runat="server" /></div>
  <div>Linked county <wx:EditBox ID="ebLinkedCounty" runat="server" /></div>
  <div>Linked lot <wx:EditBox ID="ebLinkedLot" runat="server" /></div>
  <div>Linked block <wx:EditBox ID="ebLinkedBlock" runat="server" /></div>
</wx:GroupBox>
<wx:GroupBox ID="GroupBox4" runat="server" Text="Linked property">
  <div>Linked property name <wx:EditBox ID="ebLinkedPropertyName" runat="server" /></div>
  <div>Linked property id <wx:EditBox ID="ebLinkedPropertyID" runat="server" /></div>
  <div>Linked property type <wx:EditBox ID="ebLinkedPropertyType" runat="server" /></div>
</wx:GroupBox>
