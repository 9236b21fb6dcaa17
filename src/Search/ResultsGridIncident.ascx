<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcIncidentKey" runat="server" Bind="Incident.IncidentKey" Moniker="Welririx.Incident.Incident" Text="Key" />
  <wx:GridColumn ID="gcIncidentType" runat="server" Bind="Incident.IncidentType" Moniker="Welririx.Incident.Incident" Text="Type" />
  <wx:GridColumn ID="gcProblem" runat="server" Bind="Incident.Problem" Moniker="Welririx.Incident.Incident" Text="Problem" />
  <wx:GridColumn ID="gcStatus" runat="server" Bind="Incident.Status" Moniker="Welririx.Incident.Incident" Text="Status" />
  <wx:GridColumn ID="gcSource" runat="server" Bind="Incident.Source" Moniker="Welririx.Incident.Incident" Text="Source" />
  <wx:GridColumn ID="gcIncidentDate" runat="server" Bind="Incident.IncidentDate" Moniker="Welririx.Incident.Incident" Text="Date" />
  <wx:GridColumn ID="gcAddress" runat="server" Bind="Incident.Address.Display" Moniker="Welririx.Incident.Incident" Text="Address" />
</wx:Grid>
