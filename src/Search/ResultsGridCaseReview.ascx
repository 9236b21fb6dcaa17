<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcReviewKey" runat="server" Bind="Review.ReviewKey" Moniker="Welririx.CDR.CodeEnforcement.Review" Text="Key" />
  <wx:GridColumn ID="gcReviewNo" runat="server" Bind="Review.ReviewNumber" Moniker="Welririx.CDR.CodeEnforcement.Review" Text="Review no." />
  <wx:GridColumn ID="gcApNumber" runat="server" Bind="Review.Application.ApplicationNumber" Moniker="Welririx.CDR.CodeEnforcement.Review" Text="Application no." />
  <wx:GridColumn ID="gcApType" runat="server" Bind="Review.Application.ApplicationType.CaseType" Moniker="Welririx.CDR.CodeEnforcement.Review" Text="Application type" />
  <wx:GridColumn ID="gcReviewType" runat="server" Bind="Review.ReviewType" Moniker="Welririx.CDR.CodeEnforcement.Review" Text="Review type" />
  <wx:GridColumn ID="gcDepartment" runat="server" Bind="Review.Department" Moniker="Welririx.CDR.CodeEnforcement.Review" Text="Department" />
  <wx:GridColumn ID="gcAssignedTo" runat="server" Bind="Review.AssignedTo" Moniker="Welririx.CDR.CodeEnforcement.Review" Text="Assigned to" />
  <wx:GridColumn ID="gcResult" runat="server" Bind="Review.Result" Moniker="Welririx.CDR.CodeEnforcement.Review" Text="Result" />
  <wx:GridColumn ID="gcDueDate" runat="server" Bind="Review.DueDate" Moniker="Welririx.CDR.CodeEnforcement.Review" Text="Due" />
</wx:Grid>
