<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcKey" runat="server" Bind="PlanningApplication.ApplicationKey" Moniker="Welririx.CDR.Planning.PlanningApplication" Text="Key" />
  <wx:GridColumn ID="gcApNumber" runat="server" Bind="PlanningApplication.ApplicationNumber" Moniker="Welririx.CDR.Planning.PlanningApplication" Text="Number" />
  <wx:GridColumn ID="gcApName" runat="server" Bind="PlanningApplication.ApplicationName" Moniker="Welririx.CDR.Planning.PlanningApplication" Text="Name" />
  <wx:GridColumn ID="gcApType" runat="server" Bind="PlanningApplication.ApplicationType.ApplicationType" Moniker="Welririx.CDR.Planning.PlanningApplication" Text="Type" />
  <wx:GridColumn ID="gcStatus" runat="server" Bind="PlanningApplication.Status" Moniker="Welririx.CDR.Planning.PlanningApplication" Text="Status" />
  <wx:GridColumn ID="gcPriority" runat="server" Bind="PlanningApplication.Priority" Moniker="Welririx.CDR.Planning.PlanningApplication" Text="Priority" />
  <wx:GridColumn ID="gcProcessed" runat="server" Bind="PlanningApplication.ProcessedDate" Moniker="Welririx.CDR.Planning.PlanningApplication" Text="Processed" />
  <wx:GridColumn ID="gcAddress" runat="server" Bind="PlanningApplication.Address.Display" Moniker="Welririx.CDR.Planning.PlanningApplication" Text="Address" />
</wx:Grid>
