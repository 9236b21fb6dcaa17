<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Account no. <wx:EditBox ID="ebQuickSearchAccountNo" runat="server" Bind="Account.AccountNumber" /></div>
<div>Customer <wx:EditBox ID="ebQuickSearchCustomer" runat="server" Bind="Account.Customer" /></div>
<gis:AddressCriteriaControl ID="acAddress" runat="server" Bind="Account.Address" />
<div><wx:CheckBox ID="cbQuickSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
