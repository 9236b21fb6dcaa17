<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.ResultsGridServiceRequest" %>
<wx:Grid ID="gridSearchResults" runat="server">
  <wx:GridColumn ID="gridColumn1" runat="server" Bind="ServiceRequest.ServiceRequestNumber" Moniker="Welririx.CRM.ServiceRequest" Text="Request no." />
  <wx:GridColumn ID="gridColumn2" runat="server" Bind="ServiceRequest.RequestType" Moniker="Welririx.CRM.ServiceRequest" Text="Type" />
  <wx:GridColumn ID="gridColumn3" runat="server" Bind="ServiceRequest.Address.Display" Moniker="Welririx.CRM.ServiceRequest" Text="Address" />
  <wx:GridColumn ID="gridColumn8" runat="server" Bind="ServiceRequest.Area.Code" Moniker="Welririx.CRM.ServiceRequest" Text="Area" />
  <wx:GridColumn ID="gridColumn4" runat="server" Bind="ServiceRequest.Priority" Moniker="Welririx.CRM.ServiceRequest" Text="Priority" />
  <wx:GridColumn ID="gridColumn5" runat="server" Bind="ServiceRequest.Responsibility" Moniker="Welririx.CRM.ServiceRequest" Text="Responsibility" />
  <wx:GridColumn ID="gridColumn6" runat="server" Bind="ServiceRequest.InitiatedDateTime" Moniker="Welririx.CRM.ServiceRequest" Text="Requested" />
  <wx:GridColumn ID="SERVLINK" runat="server" Bind="ServiceRequest.LinkedTo" Moniker="Welririx.CRM.ServiceRequest" Text="Linked to" />
  <wx:GridColumn ID="gridColumn7" runat="server" Bind="ServiceRequest.IsResolved" Moniker="Welririx.CRM.ServiceRequest" Text="Resolved" />
</wx:Grid>
