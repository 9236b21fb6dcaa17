<%@ Control Language="C#" AutoEventWireup="true" Inherits="Welririx.GIS.AdvancedCriteriaAssetInspection" %>
<div id="inspectionCriteria" runat="server"></div>
