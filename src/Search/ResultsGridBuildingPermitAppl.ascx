<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcKey" runat="server" Bind="BuildingApplication.ApplicationKey" Moniker="Welririx.CDR.Building.BuildingApplication" Text="Key" />
  <wx:GridColumn ID="gcApNumber" runat="server" Bind="BuildingApplication.ApplicationNumber" Moniker="Welririx.CDR.Building.BuildingApplication" Text="Number" />
  <wx:GridColumn ID="gcApName" runat="server" Bind="BuildingApplication.ApplicationName" Moniker="Welririx.CDR.Building.BuildingApplication" Text="Name" />
  <wx:GridColumn ID="gcApType" runat="server" Bind="BuildingApplication.ApplicationType.ApplicationType" Moniker="Welririx.CDR.Building.BuildingApplication" Text="Type" />
  <wx:GridColumn ID="gcStatus" runat="server" Bind="BuildingApplication.Status" Moniker="Welririx.CDR.Building.BuildingApplication" Text="Status" />
  <wx:GridColumn ID="gcPriority" runat="server" Bind="BuildingApplication.Priority" Moniker="Welririx.CDR.Building.BuildingApplication" Text="Priority" />
  <wx:GridColumn ID="gcProcessed" runat="server" Bind="BuildingApplication.ProcessedDate" Moniker="Welririx.CDR.Building.BuildingApplication" Text="Processed" />
  <wx:GridColumn ID="gcAddress" runat="server" Bind="BuildingApplication.Address.Display" Moniker="Welririx.CDR.Building.BuildingApplication" Text="Address" />
</wx:Grid>
