<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaWorkOrder" %>
<wx:GroupBox ID="grpGeneral" runat="server" Text="General">
  <div>Work order no. <wx:EditBox ID="ebWONumber" runat="server" Bind="WorkOrder.WorkOrderKey" /></div>
  <div>Maint type <wx:EditBox ID="ebMaintType" runat="server" Bind="WorkOrder.MaintType" /></div>
  <div>Crew <wx:EditBox ID="ebCrew" runat="server" /></div>
  <div>Area <wx:EditBox ID="ebArea" runat="server" Bind="WorkOrder.Address.Area.Code" /> <wx:Button ID="btnAreaPopup" runat="server" Text="..." Handler="OnPopupAreaSelected" Source="ebArea" /></div>
  <div>Request number <wx:EditBox ID="ebRequestNumber" runat="server" /></div>
  <div>Activity <wx:EditBox ID="ebActivity" runat="server" Bind="WorkOrder.Activity" /></div>
  <div>Problem <wx:EditBox ID="ebProblem" runat="server" Bind="WorkOrder.Problem" /></div>
  <div>Project <wx:EditBox ID="ebProject" runat="server" /></div>
  <div>Sub-area <wx:EditBox ID="ebSubArea" runat="server" Bind="WorkOrder.Address.SubArea.Code" /> <wx:Button ID="btnSubAreaPopup" runat="server" Text="..." Handler="OnPopupSubAreaSelected" Source="ebSubArea" /></div>
  <div>Group project <wx:EditBox ID="ebGroupProject" runat="server" /></div>
  <div>Milestone <wx:EditBox ID="ebMilestone" runat="server" /></div>
  <div>Priority <wx:EditBox ID="ebPriority" runat="server" Bind="WorkOrder.Priority" /></div>
  <div>Reference number <wx:EditBox ID="ebReferenceNumber" runat="server" /></div>
  <div>Asset <wx:AssetControl ID="AssetControl1" runat="server" /></div>
</wx:GroupBox>
<wx:GroupBox ID="grpAddress" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="WorkOrderAddrCtrlContainer" runat="server" />
</wx:GroupBox>
<wx:GroupBox ID="GroupBox2" runat="server" Text="Status">
  <div>Assigned <wx:DropDownBox ID="ddbAssigned" runat="server">
    <wx:DropDownItem ID="dd_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Assigned to <wx:EditBox ID="ebAssignedTo" runat="server" Bind="WorkOrder.AssignedTo" /></div>
  <div>Initiated <wx:DropDownBox ID="ddbInitiated" runat="server">
    <wx:DropDownItem ID="dd1_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd1_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd1_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Initiated <wx:SearchRange ID="srInitiated" runat="server" Bind="WorkOrder.InitiatedDateTime" /></div>
  <div>Initiated by <wx:EditBox ID="ebInitiatedby" runat="server" /></div>
  <div>Scheduled <wx:DropDownBox ID="ddbScheduled" runat="server">
    <wx:DropDownItem ID="dd2_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd2_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd2_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Scheduled <wx:SearchRange ID="srScheduled" runat="server" Bind="WorkOrder.ScheduledDateTime" /></div>
  <div>Started <wx:DropDownBox ID="ddbStarted" runat="server">
    <wx:DropDownItem ID="dd4_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd4_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd4_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Started <wx:SearchRange ID="srStarted" runat="server" Bind="WorkOrder.StartDateTime" /></div>
  <div>Due <wx:DropDownBox ID="ddbDue" runat="server">
    <wx:DropDownItem ID="dd5_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd5_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd5_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Due <wx:SearchRange ID="srDue" runat="server" Bind="WorkOrder.DueDateTime" /></div>
  <div>Completed <wx:DropDownBox ID="ddbCompleted" runat="server">
    <wx:DropDownItem ID="dd6_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd6_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd6_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Completed <wx:SearchRange ID="srCompleted" runat="server" Bind="WorkOrder.CompletedDateTime" /></div>
  <div>Completed by <wx:EditBox ID="ebCompletedBy" runat="server" /></div>
</wx:GroupBox>
