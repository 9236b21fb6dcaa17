<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AddressQuickCriteria" %>
<div>Number <wx:EditBox ID="ebQuickSearchStNumber" runat="server" Bind="Address.HouseNumber" /></div>
<div>Pre-direction <wx:EditBox ID="ebQuickSearchPreDir" runat="server" /></div>
<div>Street <wx:EditBox ID="ebQuickSearchStName" runat="server" Bind="Address.Street" /></div>
<div>Suffix <wx:EditBox ID="ebQuickSearchSuffix" runat="server" /></div>
<div>Post-direction <wx:EditBox ID="ebQuickSearchPostDir" runat="server" /></div>
<div>Unit <wx:EditBox ID="ebQuickSearchStSub" runat="server" /></div>
<div>City <wx:EditBox ID="ebQuickSearchCity" runat="server" Bind="Address.City" /></div>
