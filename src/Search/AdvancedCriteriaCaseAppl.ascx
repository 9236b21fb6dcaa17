<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaCaseAppl" %>
<wx:GroupBox ID="gbCodeEnforcement" runat="server" Text="Code enforcement">
</wx:GroupBox>
<wx:GroupBox ID="gbJobApplication" runat="server" Text="Job application">
  <div>Case <wx:EditBox ID="ebCase" runat="server" Bind="Case.ApplicationNumber" /> <wx:Button ID="btnCasePopup" runat="server" Text="..." Handler="CodeEnforcementPopup" Source="ebCase" /></div>
  <div>Case type <wx:EditBox ID="EBCaseType" runat="server" Bind="Case.ApplicationType.CaseType" /></div>
  <div>Name <wx:EditBox ID="EBAPName" runat="server" Bind="Case.ApplicationName" /></div>
  <div>Case group <wx:EditBox ID="EBCaseGroup" runat="server" /></div>
  <div>Priority <wx:EditBox ID="EBPriority" runat="server" Bind="Case.Priority" /></div>
  <div>Source <wx:EditBox ID="EBSource" runat="server" /></div>
  <div>Resolution code <wx:EditBox ID="EBResolutionCode" runat="server" /></div>
</wx:GroupBox>
<wx:GroupBox ID="grpAddress" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="CaseApplAddrCtrlContainer" runat="server" />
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
  <div>Contact type <wx:DropDownBox ID="ddbContactType" runat="server">
    <wx:DropDownItem runat="server" Text="(any)" Value="-1" />
    <wx:DropDownItem runat="server" Text="None" Value="None" />
    <wx:DropDownItem runat="server" Text="Applicant" Value="Applicant" />
    <wx:DropDownItem runat="server" Text="Employee" Value="Employee" />
  </wx:DropDownBox></div>
  <div>Capacity type <wx:EditBox ID="ebCapacityType" runat="server" /></div>
  <div>Last name <wx:EditBox ID="ebLastName" runat="server" Bind="Case.CaseContacts.Name" /></div>
  <div>First name <wx:EditBox ID="ebFirstName" runat="server" /></div>
  <div>Employee <wx:EditBox ID="ebEmployee" runat="server" /> <wx:Button ID="btnEmployeePopup" runat="server" Text="..." Handler="EmployeePopup" Source="ebEmployee" /></div>
  <div><wx:CheckBox ID="cbPrimaryOnly" runat="server" Text="Primary only" /></div>
</wx:GroupBox>
<wx:GroupBox ID="gbMilestoneStatus" runat="server" Text="Milestone status">
  <div>Milestone <wx:EditBox ID="ebMilestsone" runat="server" /> <wx:Button ID="btnMilestsonePopup" runat="server" Text="..." Handler="OnMileStonePopup" Source="ebMilestsone" /></div>
  <div>Status <wx:EditBox ID="ebCaseStatus" runat="server" Bind="Case.Status" /> <wx:Button ID="btnCaseStatusPopup" runat="server" Text="..." Handler="OnApplicationStatusPopup" Source="ebCaseStatus" /></div>
  <div>Processed date <wx:SearchRange ID="srProcessedDate" runat="server" Bind="Case.ProcessedDate" /></div>
  <div>From processed date <wx:EditBox ID="_ctl0_srFromProcessedDate" runat="server" /></div>
  <div>To processed date <wx:EditBox ID="_ctl0_srToProcessedDate" runat="server" /></div>
  <div>Resolved date <wx:SearchRange ID="srResolvedDate" runat="server" Bind="Case.ClosedDate" /></div>
  <div>Resolved from range box <wx:EditBox ID="_ctl0_ResolvedFromRangeBox" runat="server" /></div>
  <div>Resolved to range box <wx:EditBox ID="_ctl0_ResolvedToRangeBox" runat="server" /></div>
  <div>Expire date <wx:SearchRange ID="srExpireDate" runat="server" Bind="Case.ExpireDate" /></div>
  <div>From expire date <wx:EditBox ID="_ctl0_srFromExpireDate" runat="server" /></div>
  <div>To expire date <wx:EditBox ID="_ctl0_srToExpireDate" runat="server" /></div>
</wx:GroupBox>
<wx:GroupBox ID="gbRelatedRecords" runat="server" Text="Related records">
  <div>Group name <wx:EditBox ID="ebGroupName" runat="server" /> <wx:Button ID="btnGroupNamePopup" runat="server" Text="..." Handler="OnGroupNamePopup" Source="ebGroupName" /></div>
  <div>Service request <wx:EditBox ID="ebSerivceRequest" runat="server" /> <wx:Button ID="btnSerivceRequestPopup" runat="server" Text="..." Handler="OnServiceRequestPopup" Source="ebSerivceRequest" /></div>
</wx:GroupBox>
