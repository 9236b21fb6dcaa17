<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Case type <wx:EditBox ID="ebCaseType" runat="server" Bind="CaseType.CaseType" /></div>
<div>Description <wx:EditBox ID="ebDescription" runat="server" Bind="CaseType.Description" /></div>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gcCaseType" runat="server" Bind="CaseType.CaseType" Moniker="Welririx.CDR.CodeEnforcement.CaseType" Text="Case type" />
  <wx:GridColumn ID="gcCaseTypeKey" runat="server" Bind="CaseType.CaseTypeKey" Moniker="Welririx.CDR.CodeEnforcement.CaseType" Text="Key" />
  <wx:GridColumn ID="gcDescription" runat="server" Bind="CaseType.Description" Moniker="Welririx.CDR.CodeEnforcement.CaseType" Text="Description" />
</wx:Grid>
