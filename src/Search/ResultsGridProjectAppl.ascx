<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcKey" runat="server" Bind="ProjectApplication.ApplicationKey" Moniker="Welririx.CDR.Project.ProjectApplication" Text="Key" />
  <wx:GridColumn ID="gcApNumber" runat="server" Bind="ProjectApplication.ApplicationNumber" Moniker="Welririx.CDR.Project.ProjectApplication" Text="Number" />
  <wx:GridColumn ID="gcApName" runat="server" Bind="ProjectApplication.ApplicationName" Moniker="Welririx.CDR.Project.ProjectApplication" Text="Name" />
  <wx:GridColumn ID="gcApType" runat="server" Bind="ProjectApplication.ApplicationType.ApplicationType" Moniker="Welririx.CDR.Project.ProjectApplication" Text="Type" />
  <wx:GridColumn ID="gcStatus" runat="server" Bind="ProjectApplication.Status" Moniker="Welririx.CDR.Project.ProjectApplication" Text="Status" />
  <wx:GridColumn ID="gcPriority" runat="server" Bind="ProjectApplication.Priority" Moniker="Welririx.CDR.Project.ProjectApplication" Text="Priority" />
  <wx:GridColumn ID="gcProcessed" runat="server" Bind="ProjectApplication.ProcessedDate" Moniker="Welririx.CDR.Project.ProjectApplication" Text="Processed" />
  <wx:GridColumn ID="gcAddress" runat="server" Bind="ProjectApplication.Address.Display" Moniker="Welririx.CDR.Project.ProjectApplication" Text="Address" />
</wx:Grid>
