<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcKey" runat="server" Bind="UseApplication.ApplicationKey" Moniker="Welririx.CDR.Use.UseApplication" Text="Key" />
  <wx:GridColumn ID="gcApNumber" runat="server" Bind="UseApplication.ApplicationNumber" Moniker="Welririx.CDR.Use.UseApplication" Text="Number" />
  <wx:GridColumn ID="gcApName" runat="server" Bind="UseApplication.ApplicationName" Moniker="Welririx.CDR.Use.UseApplication" Text="Name" />
  <wx:GridColumn ID="gcApType" runat="server" Bind="UseApplication.ApplicationType.ApplicationType" Moniker="Welririx.CDR.Use.UseApplication" Text="Type" />
  <wx:GridColumn ID="gcStatus" runat="server" Bind="UseApplication.Status" Moniker="Welririx.CDR.Use.UseApplication" Text="Status" />
  <wx:GridColumn ID="gcPriority" runat="server" Bind="UseApplication.Priority" Moniker="Welririx.CDR.Use.UseApplication" Text="Priority" />
  <wx:GridColumn ID="gcProcessed" runat="server" Bind="UseApplication.ProcessedDate" Moniker="Welririx.CDR.Use.UseApplication" Text="Processed" />
  <wx:GridColumn ID="gcAddress" runat="server" Bind="UseApplication.Address.Display" Moniker="Welririx.CDR.Use.UseApplication" Text="Address" />
</wx:Grid>
