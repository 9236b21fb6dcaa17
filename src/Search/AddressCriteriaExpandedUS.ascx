<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvCriteriaAddressBlockUS" %>
<div>Number <wx:EditBox ID="ebExpandedSearchStNum" runat="server" Bind="Address.HouseNumber" /></div>
<div>Pre-direction <wx:EditBox ID="ebExpandedSearchPreDir" runat="server" /></div>
<div>Street <wx:EditBox ID="ebExpandedSearchStName" runat="server" Bind="Address.Street" /></div>
<div>Suffix <wx:EditBox ID="ebExpandedSearchSuffix" runat="server" /></div>
<div>Post-direction <wx:EditBox ID="ebExpandedSearchPostDir" runat="server" /></div>
<div>Unit <wx:EditBox ID="ebExpandedSearchStSub" runat="server" /></div>
<div>City <wx:EditBox ID="ebExpandedSearchCity" runat="server" Bind="Address.City" /></div>
<div>State <wx:EditBox ID="ebExpandedSearchState" runat="server" /></div>
<div>Zip <wx:EditBox ID="ebExpandedSearchZip" runat="server" Bind="Address.Zip" /></div>
