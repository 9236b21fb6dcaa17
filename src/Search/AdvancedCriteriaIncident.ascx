<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaIncident" %>
<wx:GroupBox ID="GroupBox1" runat="server" Text="Incident">
  <div>Incident key <wx:EditBox ID="ebIncidentKey" runat="server" Bind="Incident.IncidentKey" /></div>
  <div>Incident type <wx:EditBox ID="ebIncidentType" runat="server" Bind="Incident.IncidentType" /></div>
  <div>Problem <wx:EditBox ID="ebProblem" runat="server" Bind="Incident.Problem" /></div>
  <div>Status <wx:EditBox ID="ebStatus" runat="server" Bind="Incident.Status" /></div>
  <div>Source <wx:EditBox ID="ebSource" runat="server" Bind="Incident.Source" /></div>
  <div>VIN <wx:EditBox ID="ebVIN" runat="server" /></div>
  <div>Asset <wx:AssetControl ID="ebAsset" runat="server" /></div>
  <div>Parcel <wx:EditBox ID="ebParcel" runat="server" /></div>
  <div>Property <wx:EditBox ID="ebProperty" runat="server" /></div>
  <div>Created by <wx:EditBox ID="ebCreatedBy" runat="server" Bind="Incident.CreatedBy" /></div>
  <div>Creation date <wx:SearchRange ID="srCreationDate" runat="server" Bind="Incident.CreationDate" /></div>
  <div>From creation date <wx:EditBox ID="ebFromCreationDate" runat="server" /></div>
  <div>To creation date <wx:EditBox ID="ebToCreationDate" runat="server" /></div>
  <div>Incident date <wx:SearchRange ID="srIncidentDate" runat="server" Bind="Incident.IncidentDate" /></div>
  <div>From incident date <wx:EditBox ID="ebFromIncidentDate" runat="server" /></div>
  <div>To incident date <wx:EditBox ID="ebToIncidentDate" runat="server" /></div>
</wx:GroupBox>
<wx:GroupBox ID="grpAddress" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="IncidentAddrCtrlContainer" runat="server" />
</wx:GroupBox>
