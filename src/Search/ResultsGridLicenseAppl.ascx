<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcKey" runat="server" Bind="LicenseApplication.ApplicationKey" Moniker="Welririx.CDR.BusinessLicense.LicenseApplication" Text="Key" />
  <wx:GridColumn ID="gcApNumber" runat="server" Bind="LicenseApplication.ApplicationNumber" Moniker="Welririx.CDR.BusinessLicense.LicenseApplication" Text="Number" />
  <wx:GridColumn ID="gcApName" runat="server" Bind="LicenseApplication.ApplicationName" Moniker="Welririx.CDR.BusinessLicense.LicenseApplication" Text="Name" />
  <wx:GridColumn ID="gcApType" runat="server" Bind="LicenseApplication.ApplicationType.LicenseType" Moniker="Welririx.CDR.BusinessLicense.LicenseApplication" Text="Type" />
  <wx:GridColumn ID="gcStatus" runat="server" Bind="LicenseApplication.Status" Moniker="Welririx.CDR.BusinessLicense.LicenseApplication" Text="Status" />
  <wx:GridColumn ID="gcPriority" runat="server" Bind="LicenseApplication.Priority" Moniker="Welririx.CDR.BusinessLicense.LicenseApplication" Text="Priority" />
  <wx:GridColumn ID="gcProcessed" runat="server" Bind="LicenseApplication.ProcessedDate" Moniker="Welririx.CDR.BusinessLicense.LicenseApplication" Text="Processed" />
  <wx:GridColumn ID="gcAddress" runat="server" Bind="LicenseApplication.Address.Display" Moniker="Welririx.CDR.BusinessLicense.LicenseApplication" Text="Address" />
</wx:Grid>
