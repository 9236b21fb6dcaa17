<%@ Control Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.UserControl" %>
<wx:Label ID="lblMyQueriesEmpty" runat="server" Text="You have no map queries." Visible="false" />
<wx:SearchRange ID="srMyQuerySearchRange" runat="server" />
<wx:Button ID="btnMyQuerySearch" runat="server" Text="Show queries" Source="srMyQuerySearchRange" Handler="OnMyQuerySearch|<ITEMS/>" />
