using System;
using Welririx.Core;
using Welririx.Core.Source;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Xml.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Welririx.GIS
{
    /// <summary>
    /// Asset search panel with only page plumbing. Its criteria come from the contained lookup
    /// control.
    /// </summary>
    public class AdvancedCriteriaAsset : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.UserControlContainer uccAdvancedAssetLookup;

#region Page Load
		protected void Page_Load(object sender, System.EventArgs e)
		{

		}

		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// The Load handler is wired before base.OnInit runs.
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
#endregion
    }
}
