<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %><div id="inspectionResults" runat="server"></div>
