<%-- Stand-in for the Welririx platform: the launcher that opens an applet by its moniker. --%>
<%@ Page Language="C#" Inherits="Welririx.UI.Web.Launcher" %>
