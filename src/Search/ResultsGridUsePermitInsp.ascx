<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcInspKey" runat="server" Bind="Inspection.InspectionKey" Moniker="Welririx.CDR.Use.Inspection" Text="Key" />
  <wx:GridColumn ID="gcInspNo" runat="server" Bind="Inspection.InspectionNumber" Moniker="Welririx.CDR.Use.Inspection" Text="Inspection no." />
  <wx:GridColumn ID="gcInspType" runat="server" Bind="Inspection.InspectionType" Moniker="Welririx.CDR.Use.Inspection" Text="Inspection type" />
  <wx:GridColumn ID="gcInspTypeNo" runat="server" Moniker="Welririx.CDR.Use.Inspection" Text="Type no." />
  <wx:GridColumn ID="gcAPNo" runat="server" Bind="Inspection.Application.ApplicationNumber" Moniker="Welririx.CDR.Use.Inspection" Text="Application no." />
  <wx:GridColumn ID="gcApplicationType" runat="server" Bind="Inspection.Application.ApplicationType.ApplicationType" Moniker="Welririx.CDR.Use.Inspection" Text="Application type" />
  <wx:GridColumn ID="gcInspCallDateTime" runat="server" Bind="Inspection.ScheduledDateTime" Moniker="Welririx.CDR.Use.Inspection" Text="Scheduled" />
  <wx:GridColumn ID="gcReviewResult" runat="server" Bind="Inspection.Result" Moniker="Welririx.CDR.Use.Inspection" Text="Result" />
  <wx:GridColumn ID="gcAddress" runat="server" Bind="Inspection.Application.Address.Display" Moniker="Welririx.CDR.Use.Inspection" Text="Address" />
  <wx:GridColumn ID="gcInspLocation" runat="server" Moniker="Welririx.CDR.Use.Inspection" Text="Location" />
</wx:Grid>
