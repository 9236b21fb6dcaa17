/*
 * Page that lists a map feature's attributes. GISInfoApplet finds gridGISInfo by its decorated
 * name and adds name and value rows to it on the first load. Page_Load does nothing itself.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.UI.Web.Controls;
using Welririx.GIS;
using Welririx.Core.ConfigurationNew.Derived.GIS;


namespace Welririx.GIS 
{
    public class GISInfo : Welririx.UI.Web.Controls.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		/// <summary>
		/// Rows added to this grid carry the columns colName and colValue.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gridGISInfo;
		protected Welririx.UI.Web.Controls.GridColumn colName;
		protected Welririx.UI.Web.Controls.GridColumn colValue;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button Button2;
		protected Welririx.UI.Web.Controls.Button Button3;

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}


	}
}
