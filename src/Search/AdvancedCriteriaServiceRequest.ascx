<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaServiceRequest" %>
<wx:GroupBox ID="grpGeneral" runat="server" Text="General">
  <div>Request no. <wx:EditBox ID="ebSRNum" runat="server" Bind="ServiceRequest.ServiceRequestNumber" /></div>
  <div>Request type <wx:EditBox ID="ebReqType" runat="server" Bind="ServiceRequest.RequestType" /></div>
  <div>Area <wx:EditBox ID="ebArea" runat="server" Bind="ServiceRequest.Area.Code" /></div>
  <div>Sub-area <wx:EditBox ID="ebSubarea" runat="server" Bind="ServiceRequest.Address.SubArea.Code" /></div>
  <div>Priority <wx:EditBox ID="ebPriority" runat="server" Bind="ServiceRequest.Priority" /></div>
  <div>Responsibility <wx:EditBox ID="ebResp" runat="server" Bind="ServiceRequest.Responsibility" /></div>
  <div>Source <wx:EditBox ID="ebSource" runat="server" Bind="ServiceRequest.Source" /></div>
  <div>Reference number <wx:EditBox ID="ebReferenceNumber" runat="server" /></div>
  <div>Inspector <wx:EditBox ID="ebInspector" runat="server" Bind="ServiceRequest.Inspector" /></div>
  <div>Resolution code <wx:EditBox ID="ebResCode" runat="server" Bind="ServiceRequest.ResolutionCode" /></div>
  <div>Taken by <wx:EditBox ID="ebTakenby" runat="server" Bind="ServiceRequest.TakenBy" /></div>
</wx:GroupBox>
<wx:GroupBox ID="grpAddress" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="ServiceReqAddrCtrlContainer" runat="server" />
</wx:GroupBox>
<wx:GroupBox ID="grpSrchRanges" runat="server" Text="Status">
  <div>Assigned <wx:DropDownBox ID="ddbAssigned" runat="server">
    <wx:DropDownItem ID="dd1_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd1_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd1_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Scheduled <wx:DropDownBox ID="ddbScheduled" runat="server">
    <wx:DropDownItem ID="dd2_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd2_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd2_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Scheduled <wx:SearchRange ID="srScheduled" runat="server" Bind="ServiceRequest.ScheduledStartDateTime" /></div>
  <div>Search range6 from range box <wx:EditBox ID="_ctl0_SearchRange6FromRangeBox" runat="server" /></div>
  <div>Search range6 to range box <wx:EditBox ID="_ctl0_SearchRange6ToRangeBox" runat="server" /></div>
  <div>Started <wx:DropDownBox ID="ddbStarted" runat="server">
    <wx:DropDownItem ID="dd4_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd4_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd4_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Started <wx:SearchRange ID="srStarted" runat="server" Bind="ServiceRequest.StartDateTime" /></div>
  <div>Completed <wx:DropDownBox ID="ddbCompleted" runat="server">
    <wx:DropDownItem ID="dd6_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd6_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd6_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Completed <wx:SearchRange ID="srCompleted" runat="server" Bind="ServiceRequest.InspectedDateTime" /></div>
  <div>Resolved <wx:DropDownBox ID="ddbResolved" runat="server">
    <wx:DropDownItem ID="dd12_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd12_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd12_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Resolved <wx:SearchRange ID="srResolved" runat="server" Bind="ServiceRequest.ClosedDate" /></div>
  <div>Due <wx:DropDownBox ID="ddbDue" runat="server">
    <wx:DropDownItem ID="dd5_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd5_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd5_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Due <wx:SearchRange ID="srDue" runat="server" Bind="ServiceRequest.DueDateTime" /></div>
  <div>Requested date <wx:DropDownBox ID="ddbRequestedDate" runat="server">
    <wx:DropDownItem ID="dd7_both" runat="server" Text="Both" Value="BOTH" />
    <wx:DropDownItem ID="dd7_yes" runat="server" Text="Yes" Value="YES" />
    <wx:DropDownItem ID="dd7_no" runat="server" Text="No" Value="NO" />
  </wx:DropDownBox></div>
  <div>Requested date <wx:SearchRange ID="srRequestedDate" runat="server" Bind="ServiceRequest.InitiatedDateTime" /></div>
  <div>Search range11 from range box <wx:EditBox ID="_ctl0_SearchRange11FromRangeBox" runat="server" /></div>
  <div>Search range11 to range box <wx:EditBox ID="_ctl0_SearchRange11ToRangeBox" runat="server" /></div>
</wx:GroupBox>
