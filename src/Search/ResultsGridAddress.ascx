<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcAddressKey" runat="server" Bind="Address.AddressKey" Moniker="Welririx.Property.Address" Text="Key" />
  <wx:GridColumn ID="gcDisplay" runat="server" Bind="Address.Display" Moniker="Welririx.Property.Address" Text="Address" />
  <wx:GridColumn ID="gcHouseNumber" runat="server" Bind="Address.HouseNumber" Moniker="Welririx.Property.Address" Text="Number" />
  <wx:GridColumn ID="gcStreet" runat="server" Bind="Address.Street" Moniker="Welririx.Property.Address" Text="Street" />
  <wx:GridColumn ID="gcCity" runat="server" Bind="Address.City" Moniker="Welririx.Property.Address" Text="City" />
  <wx:GridColumn ID="gcZip" runat="server" Bind="Address.Zip" Moniker="Welririx.Property.Address" Text="Zip" />
  <wx:GridColumn ID="gcArea" runat="server" Bind="Address.Area.Code" Moniker="Welririx.Property.Address" Text="Area" />
</wx:Grid>
