<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.ResultsGridBuildingPermitInsp" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcInspApplKey" runat="server" Bind="Inspection.InspectionKey" Moniker="Welririx.CDR.Building.Inspection" Text="Key" />
  <wx:GridColumn ID="gcInspNo" runat="server" Bind="Inspection.InspectionNumber" Moniker="Welririx.CDR.Building.Inspection" Text="Inspection no." />
  <wx:GridColumn ID="gcInspType" runat="server" Bind="Inspection.InspectionType" Moniker="Welririx.CDR.Building.Inspection" Text="Inspection type" />
  <wx:GridColumn ID="gcInspTypeNo" runat="server" Moniker="Welririx.CDR.Building.Inspection" Text="Type no." />
  <wx:GridColumn ID="gcAPNo" runat="server" Bind="Inspection.Application.ApplicationNumber" Moniker="Welririx.CDR.Building.Inspection" Text="Application no." />
  <wx:GridColumn ID="gcApplicationType" runat="server" Bind="Inspection.Application.ApplicationType.ApplicationType" Moniker="Welririx.CDR.Building.Inspection" Text="Application type" />
  <wx:GridColumn ID="gcInspCallDateTime" runat="server" Bind="Inspection.ScheduledDateTime" Moniker="Welririx.CDR.Building.Inspection" Text="Scheduled" />
  <wx:GridColumn ID="gcReviewResult" runat="server" Bind="Inspection.Result" Moniker="Welririx.CDR.Building.Inspection" Text="Result" />
  <wx:GridColumn ID="gcAddress" runat="server" Bind="Inspection.Application.Address.Display" Moniker="Welririx.CDR.Building.Inspection" Text="Address" />
  <wx:GridColumn ID="gcInspLocation" runat="server" Moniker="Welririx.CDR.Building.Inspection" Text="Location" />
</wx:Grid>
