<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.SearchTypes" %>
<div>Common records <wx:DropDownBox ID="ddbCommonItems" runat="server">
  <wx:DropDownItem runat="server" Text="(none)" Value="Blank" />
  <wx:DropDownItem runat="server" Text="Address" Value="Welririx.Property.Address" />
  <wx:DropDownItem runat="server" Text="Parcel" Value="Welririx.Property.Parcel" />
  <wx:DropDownItem runat="server" Text="Property" Value="Welririx.Property.PropertyInformation" />
  <wx:DropDownItem runat="server" Text="Service request" Value="Welririx.CRM.ServiceRequest" />
  <wx:DropDownItem runat="server" Text="Work order" Value="Welririx.WorkManagement.WorkOrder" />
  <wx:DropDownItem runat="server" Text="Asset" Value="Welririx.AssetManagement.Asset" />
  <wx:DropDownItem runat="server" Text="Asset inspection" Value="Welririx.AssetManagement.AssetInspection" />
  <wx:DropDownItem runat="server" Text="Billing account" Value="Welririx.Billing.Account" />
  <wx:DropDownItem runat="server" Text="Incident" Value="Welririx.Incident.Incident" />
</wx:DropDownBox> <wx:Button ID="btnSelectSearchType" runat="server" Text="Select" Handler="OnSelectSearchType" /></div>
<div>Other records <wx:DropDownBox ID="ddbOtherRecords" runat="server">
  <wx:DropDownItem runat="server" Text="(none)" Value="Blank" />
  <wx:DropDownItem runat="server" Text="Building application" Value="Welririx.CDR.Building.BuildingApplication" />
  <wx:DropDownItem runat="server" Text="Building inspection" Value="Welririx.CDR.Building.Inspection" />
  <wx:DropDownItem runat="server" Text="Building review" Value="Welririx.CDR.Building.Review" />
  <wx:DropDownItem runat="server" Text="Business licence application" Value="Welririx.CDR.BusinessLicense.LicenseApplication" />
  <wx:DropDownItem runat="server" Text="Business licence inspection" Value="Welririx.CDR.BusinessLicense.Inspection" />
  <wx:DropDownItem runat="server" Text="Business licence review" Value="Welririx.CDR.BusinessLicense.Review" />
  <wx:DropDownItem runat="server" Text="Code enforcement case" Value="Welririx.CDR.CodeEnforcement.Case" />
  <wx:DropDownItem runat="server" Text="Code enforcement inspection" Value="Welririx.CDR.CodeEnforcement.Inspection" />
  <wx:DropDownItem runat="server" Text="Code enforcement review" Value="Welririx.CDR.CodeEnforcement.Review" />
  <wx:DropDownItem runat="server" Text="Planning application" Value="Welririx.CDR.Planning.PlanningApplication" />
  <wx:DropDownItem runat="server" Text="Planning inspection" Value="Welririx.CDR.Planning.Inspection" />
  <wx:DropDownItem runat="server" Text="Planning review" Value="Welririx.CDR.Planning.Review" />
  <wx:DropDownItem runat="server" Text="Project application" Value="Welririx.CDR.Project.ProjectApplication" />
  <wx:DropDownItem runat="server" Text="Project inspection" Value="Welririx.CDR.Project.Inspection" />
  <wx:DropDownItem runat="server" Text="Project review" Value="Welririx.CDR.Project.Review" />
  <wx:DropDownItem runat="server" Text="Use application" Value="Welririx.CDR.Use.UseApplication" />
  <wx:DropDownItem runat="server" Text="Use inspection" Value="Welririx.CDR.Use.Inspection" />
  <wx:DropDownItem runat="server" Text="Use review" Value="Welririx.CDR.Use.Review" />
</wx:DropDownBox> <wx:Button ID="btnSelectSearchTypeOther" runat="server" Text="Select" Handler="OnSelectSearchTypeOther" /></div>
