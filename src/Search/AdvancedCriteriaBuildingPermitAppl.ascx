<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaBuildingPermitAppl" %>
<wx:GroupBox ID="gbBuildingApplication" runat="server" Text="Building application">
</wx:GroupBox>
<wx:GroupBox ID="gbJobApplication" runat="server" Text="Job application">
  <div>Application no. <wx:EditBox ID="ebApNumber" runat="server" Bind="BuildingApplication.ApplicationNumber" /> <wx:Button ID="btnApNumberPopup" runat="server" Text="..." Handler="BldgApplicationsPopup" Source="ebApNumber" /></div>
  <div>Application type <wx:EditBox ID="ebApplType" runat="server" Bind="BuildingApplication.ApplicationType.ApplicationType" /></div>
  <div>Application name <wx:EditBox ID="ebApplicationName" runat="server" Bind="BuildingApplication.ApplicationName" /></div>
  <div>Priority <wx:EditBox ID="ebPriority" runat="server" Bind="BuildingApplication.Priority" /></div>
  <div>Work type <wx:EditBox ID="ebWorkType" runat="server" /></div>
  <div>Occupancy type <wx:EditBox ID="ebOccupancyType" runat="server" /></div>
</wx:GroupBox>
<wx:GroupBox ID="grpAddress" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="UserControlContainer1" runat="server" />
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
    <wx:DropDownItem ID="ddiNone" runat="server" Text="None" Value="None" />
    <wx:DropDownItem ID="ddiPropertyOwner" runat="server" Text="Project owner" Value="ProjectOwner" />
    <wx:DropDownItem ID="ddiContractor" runat="server" Text="Contractor" Value="Contractor" />
    <wx:DropDownItem ID="ddiOtherContact" runat="server" Text="Other contact" Value="OtherContact" />
  </wx:DropDownBox></div>
  <div>Capacity type <wx:EditBox ID="ebCapacityType" runat="server" /></div>
  <div>Last name <wx:EditBox ID="ebLastName" runat="server" Bind="BuildingApplication.Applicants.Name" /></div>
  <div>First name <wx:EditBox ID="ebFirstName" runat="server" /></div>
  <div>Employee <wx:EditBox ID="ebEmployee" runat="server" /> <wx:Button ID="btnEmployeePopup" runat="server" Text="..." Handler="EmployeePopup" Source="ebEmployee" /></div>
  <div><wx:CheckBox ID="cbPrimaryOnly" runat="server" Text="Primary only" /></div>
  <div><wx:CheckBox ID="cbAdvancedSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
  <div>Milestone <wx:EditBox ID="ebMilestsone" runat="server" /> <wx:Button ID="btnMilestsonePopup" runat="server" Text="..." Handler="OnMileStonePopup" Source="ebMilestsone" /></div>
</wx:GroupBox>
<wx:GroupBox ID="gbMilestoneStatus" runat="server" Text="Milestone status">
  <div>Processed date <wx:SearchRange ID="srProcessedDate" runat="server" Bind="BuildingApplication.ProcessedDate" /></div>
  <div>From processed date <wx:EditBox ID="_ctl0_srFromProcessedDate" runat="server" /></div>
  <div>To processed date <wx:EditBox ID="_ctl0_srToProcessedDate" runat="server" /></div>
  <div>Permit issued date <wx:SearchRange ID="srPermitIssuedDate" runat="server" Bind="BuildingApplication.IssueDate" /></div>
  <div>From issue date <wx:EditBox ID="_ctl0_srFromIssueDate" runat="server" /></div>
  <div>To issue date <wx:EditBox ID="_ctl0_srToIssueDate" runat="server" /></div>
  <div>Finalized date <wx:SearchRange ID="srFinalizedDate" runat="server" Bind="BuildingApplication.ClosedDate" /></div>
  <div>From finalized date <wx:EditBox ID="_ctl0_srFromFinalizedDate" runat="server" /></div>
  <div>To finalized date <wx:EditBox ID="_ctl0_srToFinalizedDate" runat="server" /></div>
  <div>Status <wx:EditBox ID="ebApplStatus" runat="server" Bind="BuildingApplication.Status" /> <wx:Button ID="btnApplStatusPopup" runat="server" Text="..." Handler="OnApplicationStatusPopup" Source="ebApplStatus" /></div>
  <div>Temp coo issued date <wx:SearchRange ID="srTempCOOIssuedDate" runat="server" /></div>
  <div>From temp coo issued date <wx:EditBox ID="_ctl0_srFromTempCOOIssuedDate" runat="server" /></div>
  <div>To temp coo issued date <wx:EditBox ID="_ctl0_srToTempCOOIssuedDate" runat="server" /></div>
  <div>Coo issued date <wx:SearchRange ID="srCOOIssuedDate" runat="server" /></div>
  <div>From coo issued date <wx:EditBox ID="_ctl0_srFromCOOIssuedDate" runat="server" /></div>
  <div>To coo issued date <wx:EditBox ID="_ctl0_srToCOOIssuedDate" runat="server" /></div>
  <div>Expire date <wx:SearchRange ID="srExpireDate" runat="server" Bind="BuildingApplication.ExpireDate" /></div>
  <div>From expire date <wx:EditBox ID="_ctl0_srFromExpireDate" runat="server" /></div>
  <div>To expire date <wx:EditBox ID="_ctl0_srToExpireDate" runat="server" /></div>
</wx:GroupBox>
<wx:GroupBox ID="gbRelatedRecords" runat="server" Text="Related records">
  <div>Group name <wx:EditBox ID="ebGroupName" runat="server" /> <wx:Button ID="btnGroupNamePopup" runat="server" Text="..." Handler="OnGroupNamePopup" Source="ebGroupName" /></div>
  <div>Project no. <wx:EditBox ID="ebProjectNoEditBox" runat="server" /></div>
  <div>Model batch no <wx:SearchRange ID="srModelBatchNo" runat="server" /></div>
  <div>From batch no <wx:EditBox ID="_ctl0_srFromBatchNo" runat="server" /></div>
  <div>To batch no <wx:EditBox ID="_ctl0_srToBatchNo" runat="server" /></div>
</wx:GroupBox>
