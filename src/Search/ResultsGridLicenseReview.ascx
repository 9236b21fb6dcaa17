<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcReviewKey" runat="server" Bind="Review.ReviewKey" Moniker="Welririx.CDR.BusinessLicense.Review" Text="Key" />
  <wx:GridColumn ID="gcReviewNo" runat="server" Bind="Review.ReviewNumber" Moniker="Welririx.CDR.BusinessLicense.Review" Text="Review no." />
  <wx:GridColumn ID="gcApNumber" runat="server" Bind="Review.Application.ApplicationNumber" Moniker="Welririx.CDR.BusinessLicense.Review" Text="Application no." />
  <wx:GridColumn ID="gcApType" runat="server" Bind="Review.Application.ApplicationType.LicenseType" Moniker="Welririx.CDR.BusinessLicense.Review" Text="Application type" />
  <wx:GridColumn ID="gcReviewType" runat="server" Bind="Review.ReviewType" Moniker="Welririx.CDR.BusinessLicense.Review" Text="Review type" />
  <wx:GridColumn ID="gcDepartment" runat="server" Bind="Review.Department" Moniker="Welririx.CDR.BusinessLicense.Review" Text="Department" />
  <wx:GridColumn ID="gcAssignedTo" runat="server" Bind="Review.AssignedTo" Moniker="Welririx.CDR.BusinessLicense.Review" Text="Assigned to" />
  <wx:GridColumn ID="gcResult" runat="server" Bind="Review.Result" Moniker="Welririx.CDR.BusinessLicense.Review" Text="Result" />
  <wx:GridColumn ID="gcDueDate" runat="server" Bind="Review.DueDate" Moniker="Welririx.CDR.BusinessLicense.Review" Text="Due" />
</wx:Grid>
