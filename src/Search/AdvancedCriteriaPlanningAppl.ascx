<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaPlanningAppl" %>
<wx:GroupBox ID="gbJobApplication" runat="server" Text="Job application">
  <div>Application no. <wx:EditBox ID="ebApNumber" runat="server" Bind="PlanningApplication.ApplicationNumber" /> <wx:Button ID="btnApNumberPopup" runat="server" Text="..." Handler="PlanApplicationsPopup" Source="ebApNumber" /></div>
  <div>Application type <wx:EditBox ID="ebApplType" runat="server" Bind="PlanningApplication.ApplicationType.ApplicationType" /></div>
  <div>Priority <wx:EditBox ID="ebPriority" runat="server" Bind="PlanningApplication.Priority" /></div>
  <div>Work type <wx:EditBox ID="ebWorkType" runat="server" /></div>
  <div>Occupancy type <wx:EditBox ID="ebOccupancyType" runat="server" /></div>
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
<wx:GroupBox ID="grpAddress" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="UserControlContainer1" runat="server" />
</wx:GroupBox>
<wx:GroupBox ID="gbAppEmp" runat="server" Text="Applicant / employee">
  <div>Applicant type <wx:DropDownBox ID="ddbApplicantType" runat="server">
    <wx:DropDownItem ID="ddiNone" runat="server" Text="None" Value="None" />
    <wx:DropDownItem ID="ddiPropertyOwner" runat="server" Text="Property owner" Value="PropertyOwner" />
    <wx:DropDownItem ID="ddiContractor" runat="server" Text="Contractor" Value="Contractor" />
    <wx:DropDownItem ID="ddiOtherContact" runat="server" Text="Other contact" Value="OtherContact" />
  </wx:DropDownBox></div>
  <div>Capacity type <wx:EditBox ID="ebCapacityType" runat="server" /></div>
  <div>Last name <wx:EditBox ID="ebLastName" runat="server" Bind="PlanningApplication.Applicants.Name" /></div>
  <div>First name <wx:EditBox ID="ebFirstName" runat="server" /></div>
  <div>Employee <wx:EditBox ID="ebEmployee" runat="server" /> <wx:Button ID="btnEmployeePopup" runat="server" Text="..." Handler="EmployeePopup" Source="ebEmployee" /></div>
  <div><wx:CheckBox ID="cbPrimaryOnly" runat="server" Text="Primary only" /></div>
  <div><wx:CheckBox ID="cbAdvancedSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
</wx:GroupBox>
<wx:GroupBox ID="gbRelatedRecords" runat="server" Text="Related records">
  <div>Group name <wx:EditBox ID="ebGroupName" runat="server" /> <wx:Button ID="btnGroupNamePopup" runat="server" Text="..." Handler="OnGroupNamePopup" Source="ebGroupName" /></div>
</wx:GroupBox>
<wx:GroupBox ID="gbMilestoneStatus" runat="server" Text="Milestone status">
  <div>Milestone <wx:EditBox ID="ebMilestsone" runat="server" /> <wx:Button ID="btnMilestsonePopup" runat="server" Text="..." Handler="OnMileStonePopup" Source="ebMilestsone" /></div>
  <div>Status <wx:EditBox ID="ebApplStatus" runat="server" Bind="PlanningApplication.Status" /> <wx:Button ID="btnApplStatusPopup" runat="server" Text="..." Handler="OnApplicationStatusPopup" Source="ebApplStatus" /></div>
  <div>Processed date <wx:SearchRange ID="srProcessedDate" runat="server" Bind="PlanningApplication.ProcessedDate" /></div>
  <div>From processed date <wx:EditBox ID="_ctl0_srFromProcessedDate" runat="server" /></div>
  <div>To processed date <wx:EditBox ID="_ctl0_srToProcessedDate" runat="server" /></div>
  <div>Approved date <wx:SearchRange ID="srApprovedDate" runat="server" /></div>
  <div>Finalized date <wx:SearchRange ID="srFinalizedDate" runat="server" Bind="PlanningApplication.ClosedDate" /></div>
  <div>From finalized date <wx:EditBox ID="_ctl0_srFromFinalizedDate" runat="server" /></div>
  <div>To finalized date <wx:EditBox ID="_ctl0_srToFinalizedDate" runat="server" /></div>
  <div>Expire date <wx:SearchRange ID="srExpireDate" runat="server" Bind="PlanningApplication.ExpireDate" /></div>
  <div>From expire date <wx:EditBox ID="_ctl0_srFromExpireDate" runat="server" /></div>
  <div>To expire date <wx:EditBox ID="_ctl0_srToExpireDate" runat="server" /></div>
</wx:GroupBox>
