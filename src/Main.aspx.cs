/*
 * Page class for the map applet's main view, holding its form and navigation bar. Page_Load adds
 * nothing to the base page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Welririx.GIS 
{
	/// <summary>
	/// Main Page for the Map Applet.
	/// </summary>
	public class Main : Welririx.UI.Web.Controls.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected void Page_Load(object sender, System.EventArgs e)
		{

		}


	}
}
