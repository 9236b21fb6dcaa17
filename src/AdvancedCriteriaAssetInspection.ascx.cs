namespace Welririx.GIS
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    ///		AdvancedCriteriaAssetInspection class.
    /// </summary>
    public class AdvancedCriteriaAssetInspection : System.Web.UI.UserControl
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl inspectionCriteria;

        #region Event Handlers and Overrides

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// The designer hookup must run before base.OnInit so Page_Load is bound.
        /// </summary>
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

        #endregion
    }
}
