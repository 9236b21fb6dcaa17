/*
 * Page that hosts the main map control and, on every load, sets its header title from a localized
 * string.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core.ServerApplication;
using Welririx.Core.ConfigurationNew.Derived.GIS;
using Welririx.Core.ConfigurationNew;

namespace Welririx.GIS 
{
	/// <summary>
	/// Summary description for MainMap.
	/// </summary>
	public class MainMap : Welririx.UI.Web.Controls.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;

		protected Welririx.UI.Web.Controls.Map mapMain;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
 
		protected void Page_Load(object sender, System.EventArgs e)
		{
			string l_strMyMapTitle = String.Empty;
			// The title is loaded by reference from the "BrowserApplet_TabTitle" string resource
			// into a variable that starts empty.
			ServerApplication.Strings.LoadLocalString(ref l_strMyMapTitle, "BrowserApplet_TabTitle");

			base.HeaderTitle = l_strMyMapTitle;

		}
	}
}
