<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaLicenseReview" %>
<div>Application no. <wx:EditBox ID="ebApNumber" runat="server" Bind="Review.Application.ApplicationNumber" /></div>
<div>Application type <wx:EditBox ID="ebApplType" runat="server" Bind="Review.Application.ApplicationType.LicenseType" /></div>
<div>Priority <wx:EditBox ID="ebPriority" runat="server" Bind="Review.Application.Priority" /></div>
<div>Issued date <wx:SearchRange ID="srIssuedDate" runat="server" /></div>
<div>Scheduled date <wx:SearchRange ID="srScheduledDate" runat="server" /></div>
<div>Started date <wx:SearchRange ID="srStartedDate" runat="server" /></div>
<div>Completed date <wx:SearchRange ID="srCompletedDate" runat="server" Bind="Review.ClosedDate" /></div>
<div>Due date <wx:SearchRange ID="srDueDate" runat="server" Bind="Review.DueDate" /></div>
<div>Completed by <wx:EditBox ID="ebCompBy" runat="server" /></div>
<div>Result <wx:EditBox ID="ebResult" runat="server" Bind="Review.Result" /></div>
<div>Review no. <wx:SearchRange ID="srReviewNo" runat="server" Bind="Review.ReviewNumber" /></div>
<div>Review type <wx:EditBox ID="ebReviewType" runat="server" Bind="Review.ReviewType" /></div>
<div>Assigned to <wx:EditBox ID="ebAssignedTo" runat="server" Bind="Review.AssignedTo" /></div>
<div>Department <wx:EditBox ID="ebDepartment" runat="server" Bind="Review.Department" /></div>
<div>Business name <wx:EditBox ID="ebBusinessName" runat="server" Bind="Review.Application.ApplicationName" /></div>
<div><wx:CheckBox ID="cbAdvancedSearchUnassignedOnly" runat="server" Text="Unassigned only" /></div>
<div><wx:CheckBox ID="cbAdvancedSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
<div>Asset <wx:AssetControl ID="assetControl" runat="server" /></div>
<wx:GroupBox ID="grpAddress" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="LicenseReviewAddrCtrlContainer" runat="server" />
</wx:GroupBox>
