<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcPropertyKey" runat="server" Bind="PropertyInformation.PropertyKey" Moniker="Welririx.Property.PropertyInformation" Text="Key" />
  <wx:GridColumn ID="gcPropertyID" runat="server" Bind="PropertyInformation.PropertyID" Moniker="Welririx.Property.PropertyInformation" Text="Property ID" />
  <wx:GridColumn ID="gcPropertyName" runat="server" Bind="PropertyInformation.PropertyName" Moniker="Welririx.Property.PropertyInformation" Text="Name" />
  <wx:GridColumn ID="gcPropertyType" runat="server" Bind="PropertyInformation.PropertyType.Code" Moniker="Welririx.Property.PropertyInformation" Text="Type" />
  <wx:GridColumn ID="gcExpireDate" runat="server" Bind="PropertyInformation.ExpireDate" Moniker="Welririx.Property.PropertyInformation" Text="Expires" />
</wx:Grid>
