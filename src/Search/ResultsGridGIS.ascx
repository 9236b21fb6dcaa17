<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Grid ID="gdGISSearchResults" runat="server" />
