<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.ResultsGridParcel" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcParcelKey" runat="server" Bind="Parcel.ParcelKey" Moniker="Welririx.Property.Parcel" Text="Key" />
  <wx:GridColumn ID="gcParcelID" runat="server" Bind="Parcel.ParcelID" Moniker="Welririx.Property.Parcel" Text="Parcel ID" />
  <wx:GridColumn ID="gcParcelType" runat="server" Bind="Parcel.ParcelType" Moniker="Welririx.Property.Parcel" Text="Type" />
  <wx:GridColumn ID="gcParcelStatus" runat="server" Bind="Parcel.ParcelStatus" Moniker="Welririx.Property.Parcel" Text="Status" />
  <wx:GridColumn ID="gcArea" runat="server" Bind="Parcel.Area.Code" Moniker="Welririx.Property.Parcel" Text="Area" />
  <wx:GridColumn ID="gcSection" runat="server" Bind="Parcel.Section" Moniker="Welririx.Property.Parcel" Text="Section" />
  <wx:GridColumn ID="gcLot" runat="server" Bind="Parcel.Lot" Moniker="Welririx.Property.Parcel" Text="Lot" />
  <wx:GridColumn ID="gcBlock" runat="server" Bind="Parcel.Block" Moniker="Welririx.Property.Parcel" Text="Block" />
  <wx:GridColumn ID="gcSubDivisionCode" runat="server" Bind="Parcel.Subdivision" Moniker="Welririx.Property.Parcel" Text="Subdivision" />
  <wx:GridColumn ID="gcIsCurrent" runat="server" Bind="Parcel.IsCurrent" Moniker="Welririx.Property.Parcel" Text="Current" />
  <wx:GridColumn ID="gcLandUseExpireDate" runat="server" Bind="Parcel.ExpireDate" Moniker="Welririx.Property.Parcel" Text="Expires" />
</wx:Grid>
