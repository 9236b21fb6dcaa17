<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.ResultsGridCaseInsp" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcInspCaseKey" runat="server" Bind="Inspection.InspectionKey" Moniker="Welririx.CDR.CodeEnforcement.Inspection" Text="Key" />
  <wx:GridColumn ID="gcInspNo" runat="server" Bind="Inspection.InspectionNumber" Moniker="Welririx.CDR.CodeEnforcement.Inspection" Text="Inspection no." />
  <wx:GridColumn ID="gcInspType" runat="server" Bind="Inspection.InspectionType" Moniker="Welririx.CDR.CodeEnforcement.Inspection" Text="Inspection type" />
  <wx:GridColumn ID="gcInspTypeNo" runat="server" Moniker="Welririx.CDR.CodeEnforcement.Inspection" Text="Type no." />
  <wx:GridColumn ID="gcCaseNo" runat="server" Bind="Inspection.Application.ApplicationNumber" Moniker="Welririx.CDR.CodeEnforcement.Inspection" Text="Application no." />
  <wx:GridColumn ID="gcCaseType" runat="server" Bind="Inspection.Application.ApplicationType.CaseType" Moniker="Welririx.CDR.CodeEnforcement.Inspection" Text="Application type" />
  <wx:GridColumn ID="gcInspCallDateTime" runat="server" Bind="Inspection.ScheduledDateTime" Moniker="Welririx.CDR.CodeEnforcement.Inspection" Text="Scheduled" />
  <wx:GridColumn ID="gcInspResult" runat="server" Bind="Inspection.Result" Moniker="Welririx.CDR.CodeEnforcement.Inspection" Text="Result" />
  <wx:GridColumn ID="gcInspLocation" runat="server" Moniker="Welririx.CDR.CodeEnforcement.Inspection" Text="Location" />
  <wx:GridColumn ID="gridColumn8" runat="server" Bind="Inspection.Application.Address.Display" Moniker="Welririx.CDR.CodeEnforcement.Inspection" Text="Address" />
</wx:Grid>
