<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.ResultsGridWorkOrder" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcWorkOrderKey" runat="server" Bind="WorkOrder.WorkOrderKey" Moniker="Welririx.WorkManagement.WorkOrder" Text="Work order" />
  <wx:GridColumn ID="gcWorkOrderPhase" runat="server" Bind="WorkOrder.Phase" Moniker="Welririx.WorkManagement.WorkOrder" Text="Phase" />
  <wx:GridColumn ID="gcActivityCode" runat="server" Bind="WorkOrder.Activity" Moniker="Welririx.WorkManagement.WorkOrder" Text="Activity" />
  <wx:GridColumn ID="gcAsset" runat="server" Bind="WorkOrder.Asset.ID" Moniker="Welririx.WorkManagement.WorkOrder" Text="Asset" />
  <wx:GridColumn ID="gcAssetFrom" runat="server" Moniker="Welririx.WorkManagement.WorkOrder" Text="From" />
  <wx:GridColumn ID="gcUnitID" runat="server" Moniker="Welririx.WorkManagement.WorkOrder" Text="Unit" />
  <wx:GridColumn ID="gcAssetTo" runat="server" Moniker="Welririx.WorkManagement.WorkOrder" Text="To" />
  <wx:GridColumn ID="gcUnitID2" runat="server" Moniker="Welririx.WorkManagement.WorkOrder" Text="Unit 2" />
  <wx:GridColumn ID="gcPLNumber" runat="server" Moniker="Welririx.WorkManagement.WorkOrder" Text="PL no." />
  <wx:GridColumn ID="gcRefNo" runat="server" Moniker="Welririx.WorkManagement.WorkOrder" Text="Ref. no." />
  <wx:GridColumn ID="gcAssignedTo" runat="server" Bind="WorkOrder.AssignedTo" Moniker="Welririx.WorkManagement.WorkOrder" Text="Assigned to" />
  <wx:GridColumn ID="gcInitiatedOn" runat="server" Bind="WorkOrder.InitiatedDateTime" Moniker="Welririx.WorkManagement.WorkOrder" Text="Initiated" />
  <wx:GridColumn ID="gcScheduledOn" runat="server" Bind="WorkOrder.ScheduledDateTime" Moniker="Welririx.WorkManagement.WorkOrder" Text="Scheduled" />
  <wx:GridColumn ID="gcStartedOn" runat="server" Bind="WorkOrder.StartDateTime" Moniker="Welririx.WorkManagement.WorkOrder" Text="Started" />
  <wx:GridColumn ID="gcDueOn" runat="server" Bind="WorkOrder.DueDateTime" Moniker="Welririx.WorkManagement.WorkOrder" Text="Due" />
  <wx:GridColumn ID="gcCompletedOn" runat="server" Bind="WorkOrder.CompletedDateTime" Moniker="Welririx.WorkManagement.WorkOrder" Text="Completed" />
  <wx:GridColumn ID="gcMaintType" runat="server" Bind="WorkOrder.MaintType" Moniker="Welririx.WorkManagement.WorkOrder" Text="Maintenance type" />
  <wx:GridColumn ID="gcPriority" runat="server" Bind="WorkOrder.Priority" Moniker="Welririx.WorkManagement.WorkOrder" Text="Priority" />
  <wx:GridColumn ID="gcProblem" runat="server" Bind="WorkOrder.Problem" Moniker="Welririx.WorkManagement.WorkOrder" Text="Problem" />
  <wx:GridColumn ID="gcArea" runat="server" Bind="WorkOrder.Address.Area.Code" Moniker="Welririx.WorkManagement.WorkOrder" Text="Area" />
  <wx:GridColumn ID="gcSubArea" runat="server" Bind="WorkOrder.Address.SubArea.Code" Moniker="Welririx.WorkManagement.WorkOrder" Text="Sub-area" />
  <wx:GridColumn ID="gcMagic" runat="server" Moniker="Welririx.WorkManagement.WorkOrder" Text="Magic" />
</wx:Grid>
