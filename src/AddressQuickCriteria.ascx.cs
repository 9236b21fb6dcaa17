namespace Welririx.GIS
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Welririx.Core;
    using Welririx.Core.ServerApplication;

    /// <summary>
    ///		AddressQuickCriteria class.
    /// </summary>
    public class AddressQuickCriteria : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.EditBox ebQuickSearchStNumber;
        protected Welririx.UI.Web.Controls.EditBox ebQuickSearchPreDir;
        protected Welririx.UI.Web.Controls.EditBox ebQuickSearchStName;
        protected Welririx.UI.Web.Controls.EditBox ebQuickSearchSuffix;
        protected Welririx.UI.Web.Controls.EditBox ebQuickSearchPostDir;
        protected Welririx.UI.Web.Controls.EditBox ebQuickSearchStSub;
        protected Welririx.UI.Web.Controls.EditBox ebQuickSearchCity;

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
