<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<div>Review no. <wx:EditBox ID="ebQuickSearchReviewNo" runat="server" Bind="Review.ReviewNumber" /></div>
<div>Application no. <wx:EditBox ID="ebQuickSearchApNumber" runat="server" Bind="Review.Application.ApplicationNumber" /></div>
<div>Review type <wx:EditBox ID="ebQuickSearchReviewType" runat="server" Bind="Review.ReviewType" /></div>
<gis:AddressCriteriaControl ID="acAddress" runat="server" Bind="Review.Application.Address" />
<div><wx:CheckBox ID="cbQuickSearchOpenRecordCheck" runat="server" Text="Open records only" /></div>
<div>
<wx:Button ID="btnSimpleSearch" runat="server" Text="Search on map" Handler="OnSearchClick|SIMPLE" />
<wx:Button ID="btnAdvancedSearch" runat="server" Text="Advanced" Handler="OnSearchClick|ADVANCED" />
<wx:Button ID="btnExtentSearch" runat="server" Text="Search in extent" Handler="OnSearchClick|EXTENT" />
<wx:Button ID="btnGISSearch" runat="server" Text="GIS layers" Handler="OnSearchClick|GIS" />
</div>
