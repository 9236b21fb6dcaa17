<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.ResultsGridBillingAccount" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcAccountKey" runat="server" Bind="Account.AccountKey" Moniker="Welririx.Billing.Account" Text="Key" />
  <wx:GridColumn ID="gdAccountNumber" runat="server" Bind="Account.AccountNumber" Moniker="Welririx.Billing.Account" Text="Account no." />
  <wx:GridColumn ID="gdCustomer" runat="server" Bind="Account.Customer" Moniker="Welririx.Billing.Account" Text="Customer" />
  <wx:GridColumn ID="gdAddress" runat="server" Bind="Account.Address.Display" Moniker="Welririx.Billing.Account" Text="Address" />
  <wx:GridColumn ID="gdAccountStatus" runat="server" Bind="Account.Status" Moniker="Welririx.Billing.Account" Text="Status" />
  <wx:GridColumn ID="gdOpenDate" runat="server" Bind="Account.OpenDate" Moniker="Welririx.Billing.Account" Text="Opened" />
  <wx:GridColumn ID="gdBillingStatus" runat="server" Bind="Account.BillingStatus" Moniker="Welririx.Billing.Account" Text="Billing status" />
  <wx:GridColumn ID="gdBillingStatusDate" runat="server" Moniker="Welririx.Billing.Account" Text="Billing status date" />
</wx:Grid>
