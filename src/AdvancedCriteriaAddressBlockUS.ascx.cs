namespace Welririx.GIS
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Welririx.Core;
    using Welririx.Core.ServerApplication;

    /// <summary>
    ///		AdvCriteriaAddressBlockUS class.
    /// </summary>
    public class AdvCriteriaAddressBlockUS : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.EditBox ebExpandedSearchStNum;
        protected Welririx.UI.Web.Controls.EditBox ebExpandedSearchPreDir;
        protected Welririx.UI.Web.Controls.EditBox ebExpandedSearchStName;
        protected Welririx.UI.Web.Controls.EditBox ebExpandedSearchSuffix;
        protected Welririx.UI.Web.Controls.EditBox ebExpandedSearchPostDir;
        protected Welririx.UI.Web.Controls.EditBox ebExpandedSearchStSub;
        protected Welririx.UI.Web.Controls.EditBox ebExpandedSearchCity;
        protected Welririx.UI.Web.Controls.EditBox ebExpandedSearchState;
        protected Welririx.UI.Web.Controls.EditBox ebExpandedSearchZip;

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
