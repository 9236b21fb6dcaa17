<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaLicenseAppl" %>
<wx:GroupBox ID="gbJobApplication" runat="server" Text="Job application">
  <div>Application no. <wx:EditBox ID="ebApNumber" runat="server" Bind="LicenseApplication.ApplicationNumber" /> <wx:Button ID="btnApNumberPopup" runat="server" Text="..." Handler="LicenseApplicationsPopup" Source="ebApNumber" /></div>
  <div>Application type <wx:EditBox ID="ebApplType" runat="server" Bind="LicenseApplication.ApplicationType.LicenseType" /></div>
  <div>License category <wx:EditBox ID="ebLicenseCategory" runat="server" /> <wx:Button ID="btnLicenseCategoryPopup" runat="server" Text="..." Handler="OnLicenseCategoryPopup" Source="ebLicenseCategory" /></div>
  <div>Priority <wx:EditBox ID="ebPriority" runat="server" Bind="LicenseApplication.Priority" /></div>
  <div>Business name <wx:EditBox ID="ebBusinessName" runat="server" Bind="LicenseApplication.ApplicationName" /></div>
  <div>Doing business as <wx:EditBox ID="ebDBAName" runat="server" /></div>
</wx:GroupBox>
<wx:GroupBox ID="grpAddress" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="LicenseApplAddrCtrlContainer" runat="server" />
</wx:GroupBox>
<wx:GroupBox ID="gbSite" runat="server" Text="Site">
  <div>Location type <wx:DropDownBox ID="ddbLocationType" runat="server">
    <wx:DropDownItem ID="ddiPrimary" runat="server" Text="Primary location" Value="N" />
    <wx:DropDownItem ID="ddiAssociated" runat="server" Text="Associated locations" Value="Y" />
  </wx:DropDownBox></div>
  <div>Parcel <wx:EditBox ID="ebParcel" runat="server" /> <wx:Button ID="btnParcelPopup" runat="server" Text="..." Handler="OnParcelPopup" Source="ebParcel" /></div>
  <div>Property <wx:EditBox ID="ebProperty" runat="server" /> <wx:Button ID="btnPropertyPopup" runat="server" Text="..." Handler="OnPropertyPopup" Source="ebProperty" /></div>
  <div>Asset <wx:AssetControl ID="assetControl" runat="server" /></div>
</wx:GroupBox>
<wx:GroupBox ID="gbAppEmp" runat="server" Text="Applicant / employee">
  <div>Applicant type <wx:DropDownBox ID="ddbApplicantType" runat="server">
    <wx:DropDownItem runat="server" Text="(any)" Value="-1" />
    <wx:DropDownItem runat="server" Text="Applicant" Value="Applicant" />
    <wx:DropDownItem runat="server" Text="Owner" Value="Owner" />
  </wx:DropDownBox></div>
  <div>Last name <wx:EditBox ID="ebLastName" runat="server" Bind="LicenseApplication.LicenseContacts.Name" /></div>
  <div>Other <wx:EditBox ID="Editbox1" runat="server" /></div>
  <div>Other 2 <wx:EditBox ID="Editbox2" runat="server" /></div>
  <div>First name <wx:EditBox ID="ebFirstName" runat="server" /></div>
  <div><wx:CheckBox ID="cbPrimaryOnly" runat="server" Text="Primary only" /></div>
</wx:GroupBox>
<wx:GroupBox ID="gbMilestoneStatus" runat="server" Text="Milestone status">
  <div>Process state <wx:EditBox ID="ebProcessState" runat="server" /> <wx:Button ID="btnProcessStatePopup" runat="server" Text="..." Handler="OnMileStonePopup" Source="ebProcessState" /></div>
  <div>Status <wx:EditBox ID="ebApplStatus" runat="server" Bind="LicenseApplication.Status" /> <wx:Button ID="btnApplStatusPopup" runat="server" Text="..." Handler="OnApplicationStatusPopup" Source="ebApplStatus" /></div>
  <div>License date <wx:SearchRange ID="srLicenseDate" runat="server" /></div>
  <div>From lic date <wx:EditBox ID="_ctl0_srFromLicDate" runat="server" /></div>
  <div>To lic date <wx:EditBox ID="_ctl0_srToLicDate" runat="server" /></div>
  <div>Permit issued date <wx:SearchRange ID="srPermitIssuedDate" runat="server" Bind="LicenseApplication.IssueDate" /></div>
  <div>From issue date <wx:EditBox ID="_ctl0_srFromIssueDate" runat="server" /></div>
  <div>To issue date <wx:EditBox ID="_ctl0_srToIssueDate" runat="server" /></div>
  <div>Inactive date <wx:SearchRange ID="srInactiveDate" runat="server" /></div>
  <div>From inactive date <wx:EditBox ID="_ctl0_srFromInactiveDate" runat="server" /></div>
  <div>To inactive date <wx:EditBox ID="_ctl0_srToInactiveDate" runat="server" /></div>
  <div>Expire date <wx:SearchRange ID="srExpireDate" runat="server" Bind="LicenseApplication.ExpireDate" /></div>
  <div>From expire date <wx:EditBox ID="_ctl0_srFromExpireDate" runat="server" /></div>
  <div>To expire date <wx:EditBox ID="_ctl0_srToExpireDate" runat="server" /></div>
  <div>Grace expire date <wx:SearchRange ID="srGraceExpireDate" runat="server" /></div>
  <div>From grace exp date <wx:EditBox ID="_ctl0_srFromGraceExpDate" runat="server" /></div>
  <div>To grace exp date <wx:EditBox ID="_ctl0_srToGraceExpDate" runat="server" /></div>
</wx:GroupBox>
<wx:GroupBox ID="gbRelatedRecords" runat="server" Text="Related records">
  <div>Endorsement <wx:EditBox ID="ebEndorsement" runat="server" /></div>
  <div>Endorsement type <wx:EditBox ID="ebEndorsementType" runat="server" /> <wx:Button ID="btnEndorsementTypePopup" runat="server" Text="..." Handler="OnEndorsementTypePopup" Source="ebEndorsementType" /></div>
</wx:GroupBox>
