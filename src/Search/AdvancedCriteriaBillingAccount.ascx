<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaBillingAccount" %>
<div>Account no. <wx:EditBox ID="ebAccountNo" runat="server" Bind="Account.AccountNumber" /></div>
<div>Customer <wx:EditBox ID="ebCustomer" runat="server" /></div>
<div>Customer no <wx:EditBox ID="ebCustomerNo" runat="server" /></div>
<div>ID (last 4) <wx:EditBox ID="ebIDLast4" runat="server" /></div>
<div>Last name <wx:EditBox ID="ebLastName" runat="server" /></div>
<div>First name <wx:EditBox ID="ebFirstName" runat="server" /></div>
<div>Middle name <wx:EditBox ID="ebMiddleName" runat="server" /></div>
<div>Capacity <wx:EditBox ID="ebCapacity" runat="server" /></div>
<div>Group <wx:EditBox ID="ebGroup" runat="server" /></div>
<div>Sub group <wx:EditBox ID="ebSubGroup" runat="server" /></div>
<div>Class <wx:EditBox ID="ebClass" runat="server" /></div>
<div>Area <wx:EditBox ID="ebArea" runat="server" Bind="Account.Address.Area.Code" /></div>
<div>Responsibility <wx:EditBox ID="ebResponsibility" runat="server" /></div>
<div>Assigned to <wx:EditBox ID="ebAssignedTo" runat="server" /></div>
<div>Cycle <wx:EditBox ID="ebCycle" runat="server" /></div>
<div>Delinquency status <wx:DropDownBox ID="ddDelinquencyStatus" runat="server">
</wx:DropDownBox></div>
<div>Scheme <wx:EditBox ID="ebScheme" runat="server" /></div>
<div>Milestone <wx:EditBox ID="ebMilestone" runat="server" /></div>
<div>Bill type <wx:EditBox ID="ebBillType" runat="server" /></div>
<div>Service <wx:EditBox ID="ebService" runat="server" /></div>
<div>Water meter id <wx:EditBox ID="ebWaterMeterID" runat="server" /> <wx:Button ID="btnWaterMeterIDPopup" runat="server" Text="..." Handler="OnClickWaterMeterPopup" Source="ebWaterMeterID" /></div>
<div>Billing status date <wx:SearchRange ID="srBillingStatusDate" runat="server" /></div>
<div>Billing status date from <wx:EditBox ID="srBillingStatusDateFrom" runat="server" /></div>
<div>Billing status date to <wx:EditBox ID="srBillingStatusDateTo" runat="server" /></div>
<div>Account status <wx:DropDownBox ID="ddAdvancedSearchAccountStatus" runat="server">
  <wx:DropDownItem runat="server" Text="All" Value="ALL" />
  <wx:DropDownItem runat="server" Text="Active" Value="ACTIVE" />
  <wx:DropDownItem runat="server" Text="Suspended" Value="SUSPENDED" />
</wx:DropDownBox></div>
<div>Billing status <wx:EditBox ID="ebBillingStatus" runat="server" Bind="Account.BillingStatus" /></div>
<div><wx:CheckBox ID="cbPreSelected" runat="server" Text="Preselected for bill run" /></div>
<div><wx:CheckBox ID="cbIsSuspended" runat="server" Text="Suspended" /></div>
<div><wx:CheckBox ID="cbHasCredits" runat="server" Text="Has credits" /></div>
<div><wx:CheckBox ID="cbPaymentArrangement" runat="server" Text="Payment arrangement" /></div>
<wx:GroupBox ID="grpAddress" runat="server" Text="Address">
  <gis:AddressCriteriaControl ID="BillingAddressAddrCtrlContainer" runat="server" />
</wx:GroupBox>
