<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaBuildingPermitInsp" %>
<div>Application no. <wx:EditBox ID="ebApNumber" runat="server" Bind="Inspection.Application.ApplicationNumber" /></div>
<div>Application type <wx:EditBox ID="ebApplType" runat="server" Bind="Inspection.Application.ApplicationType.ApplicationType" /></div>
<div>Priority <wx:EditBox ID="ebPriority" runat="server" Bind="Inspection.Application.Priority" /></div>
<div>Appl name <wx:EditBox ID="ebApplName" runat="server" Bind="Inspection.Application.ApplicationName" /></div>
<div>Call date <wx:SearchRange ID="srCallDate" runat="server" /></div>
<div>Scheduled date <wx:SearchRange ID="srScheduledDate" runat="server" Bind="Inspection.ScheduledDateTime" /></div>
<div>Started date <wx:SearchRange ID="srStartedDate" runat="server" /></div>
<div>Completed date <wx:SearchRange ID="srCompletedDate" runat="server" Bind="Inspection.CompletedDateTime" /></div>
<div>Inspection no. <wx:SearchRange ID="srInspNo" runat="server" Bind="Inspection.InspectionNumber" /></div>
<div>Inspection type <wx:EditBox ID="ebInspType" runat="server" Bind="Inspection.InspectionType" /></div>
<div>Assigned to <wx:EditBox ID="ebAssignedTo" runat="server" Bind="Inspection.AssignedTo" /></div>
<div>Group name <wx:EditBox ID="ebGroupName" runat="server" /> <wx:Button ID="btnGroupNamePopup" runat="server" Text="..." Handler="OnGroupNamePopup" Source="ebGroupName" /></div>
<div>Inspected by <wx:EditBox ID="ebInspBy" runat="server" /></div>
<div>Result <wx:EditBox ID="ebResult" runat="server" Bind="Inspection.Result" /></div>
<div><wx:CheckBox ID="cbAdvancedSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
<div>Asset <wx:AssetControl ID="assetControl" runat="server" /></div>
<wx:GroupBox ID="grpAddress" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="BuildingPermitInspAddrCtrlContainer" runat="server" />
</wx:GroupBox>
