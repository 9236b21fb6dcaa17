<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcKey" runat="server" Bind="Case.ApplicationKey" Moniker="Welririx.CDR.CodeEnforcement.Case" Text="Key" />
  <wx:GridColumn ID="gcApNumber" runat="server" Bind="Case.ApplicationNumber" Moniker="Welririx.CDR.CodeEnforcement.Case" Text="Number" />
  <wx:GridColumn ID="gcApName" runat="server" Bind="Case.ApplicationName" Moniker="Welririx.CDR.CodeEnforcement.Case" Text="Name" />
  <wx:GridColumn ID="gcApType" runat="server" Bind="Case.ApplicationType.CaseType" Moniker="Welririx.CDR.CodeEnforcement.Case" Text="Type" />
  <wx:GridColumn ID="gcStatus" runat="server" Bind="Case.Status" Moniker="Welririx.CDR.CodeEnforcement.Case" Text="Status" />
  <wx:GridColumn ID="gcPriority" runat="server" Bind="Case.Priority" Moniker="Welririx.CDR.CodeEnforcement.Case" Text="Priority" />
  <wx:GridColumn ID="gcProcessed" runat="server" Bind="Case.ProcessedDate" Moniker="Welririx.CDR.CodeEnforcement.Case" Text="Processed" />
  <wx:GridColumn ID="gcAddress" runat="server" Bind="Case.Address.Display" Moniker="Welririx.CDR.CodeEnforcement.Case" Text="Address" />
</wx:Grid>
