<%@ Page Language="C#" AutoEventWireup="true" Inherits="MapDrawer.LinearViewerImage" %>
