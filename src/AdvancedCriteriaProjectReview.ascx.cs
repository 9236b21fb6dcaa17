/*
 * Declares the project-review advanced search form controls and turns one of them into a database
 * filter. The static GatherMiscSearchCriteria reads the unassigned-only checkbox value from the
 * MainMapApplet by name fragment. When that box is ticked, it adds a Review.IsAssigned filter to
 * the caller's where collection.
 */
using System;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.GIS
{
    public class AdvancedCriteriaProjectReview : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.EditBox ebApNumber;
        protected Welririx.UI.Web.Controls.EditBox ebApplType;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.SearchRange srIssuedDate;
        protected Welririx.UI.Web.Controls.SearchRange srScheduledDate;
        protected Welririx.UI.Web.Controls.SearchRange srStartedDate;
        protected Welririx.UI.Web.Controls.SearchRange srCompletedDate;
        protected Welririx.UI.Web.Controls.SearchRange srDueDate;
        protected Welririx.UI.Web.Controls.EditBox ebCompBy;
        protected Welririx.UI.Web.Controls.EditBox ebResult;
        protected Welririx.UI.Web.Controls.EditBox ebGroupName;
        protected Welririx.UI.Web.Controls.SearchRange srReviewNo;
        protected Welririx.UI.Web.Controls.EditBox ebReviewType;
        protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
        protected Welririx.UI.Web.Controls.EditBox ebDepartment;
        protected Welririx.UI.Web.Controls.CheckBox cbAdvancedSearchUnassignedOnly;
        protected Welririx.UI.Web.Controls.CheckBox cbAdvancedSearchOpenRecordCheck;
        protected Welririx.UI.Web.Controls.AssetControl assetControl;
        protected Welririx.UI.Web.Controls.GroupBox grpAddress;
        protected Welririx.UI.Web.Controls.UserControlContainer ProjReviewAddrCtrlContainer;
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent attaches the empty Page_Load handler before base.OnInit continues
        /// the control's lifecycle.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Reads only the unassigned-only checkbox; the other declared controls contribute nothing
        /// here. whereOperatives is appended to, never reassigned, so it must be non-null.
        /// </summary>
        public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives)
        {
            // Unassigned reviews
            bool unassignedOnly;
            object oVal = applet.GetControlValContaining("cbAdvancedSearchUnassignedOnly");
            if (oVal != null)
            {
                // The unboxing cast throws InvalidCastException if the value is not a boxed bool.
                unassignedOnly = (bool) oVal;
                if (unassignedOnly)
                {
                    // An unticked box adds nothing; this filter keeps only reviews whose
                    // IsAssigned is "N".
                    whereOperatives.Add( new IDOperativeByCommonID("CDR.Project", "Review.IsAssigned", ComparisonOperator.Equal, "N") );
                }
            }
        }
    }
}
