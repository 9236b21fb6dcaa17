using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Welririx.GIS
{
	public partial class AdvancedCriteriaGIS : System.Web.UI.UserControl
	{
		#region Fields
		/// <summary>
		/// These fields only bind the layer, attribute, operation and filter controls. No search
		/// conditions are built in this class.
		/// </summary>
		protected Welririx.UI.Web.Controls.DropDownBox ddbGISSearchLayers;
		protected Welririx.UI.Web.Controls.Label lblCondition;
		protected Welririx.UI.Web.Controls.DropDownBox ddbGISSearchAttribute;
		protected Welririx.UI.Web.Controls.DropDownBox ddbGISSearchOperation;
		protected Welririx.UI.Web.Controls.EditBox ebSingleFilterPredicate;
		protected Welririx.UI.Web.Controls.Button btnAddSingleGISFilter;
		protected Welririx.UI.Web.Controls.Label lblCQLFilters;
		protected Welririx.UI.Web.Controls.EditBox ebFullGISFilter;
		#endregion
		protected void Page_Load(object sender, EventArgs e)
		{

		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
