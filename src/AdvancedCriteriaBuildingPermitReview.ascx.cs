/*
 * Code-behind for the building permit review advanced search user control, plus a static helper
 * that turns the unassigned-only checkbox into a database filter. The helper reads values through
 * the MainMapApplet and uses no instance of the control. It only appends to the caller's
 * collection.
 */
namespace Welririx.GIS
{
    using System;
    using Welririx.Core;
    using Welririx.Core.Data;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;

    public class AdvancedCriteriaBuildingPermitReview : System.Web.UI.UserControl
    {
        /// <summary>
        /// Designer fields; ASP.NET assigns each one the control in the .ascx markup whose ID
        /// matches the field name.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebApNumber;
        protected Welririx.UI.Web.Controls.EditBox ebApplType;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.EditBox ebApplName;
        protected Welririx.UI.Web.Controls.SearchRange srIssuedDate;
        protected Welririx.UI.Web.Controls.SearchRange srScheduledDate;
        protected Welririx.UI.Web.Controls.SearchRange srStartedDate;
        protected Welririx.UI.Web.Controls.SearchRange srCompletedDate;
        protected Welririx.UI.Web.Controls.SearchRange srDueDate;
        protected Welririx.UI.Web.Controls.SearchRange srReviewNo;
        protected Welririx.UI.Web.Controls.EditBox ebReviewType;
        protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
        protected Welririx.UI.Web.Controls.EditBox ebDepartment;
        protected Welririx.UI.Web.Controls.EditBox ebCompBy;
        protected Welririx.UI.Web.Controls.EditBox ebResult;
        protected Welririx.UI.Web.Controls.EditBox ebGroupName;
        protected Welririx.UI.Web.Controls.CheckBox cbAdvancedSearchUnassignedOnly;
        protected Welririx.UI.Web.Controls.CheckBox cbAdvancedSearchOpenRecordCheck;
        protected Welririx.UI.Web.Controls.AssetControl assetControl;
        protected Welririx.UI.Web.Controls.GroupBox grpAddress;
        protected Welririx.UI.Web.Controls.UserControlContainer BuildingPermitReviewAddrCtrlContainer;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Page_Load is attached to Load first, and then the base class raises Init, so the handler
        /// is in place before Load fires.
        /// </summary>
        override protected void OnInit(EventArgs e)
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

        
        /// <summary>
        /// Reads the checkbox state through the applet, because a static method cannot use
        /// cbAdvancedSearchUnassignedOnly. A null value adds nothing. A non-null value must be a
        /// boxed bool or the cast throws InvalidCastException. Only true adds a filter, so false
        /// and absent behave the same. whereOperatives is passed by ref but never reassigned, and
        /// the caller sees the change through the same collection.
        /// </summary>
        public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives)
        {
			object oControlValue = applet.GetControlValContaining("cbAdvancedSearchUnassignedOnly");
			if (oControlValue != null)
			{
				bool unassignedOnly = (bool)oControlValue;
				if (unassignedOnly)
				{
					// Restricts CDR.Building results to reviews whose Review.IsAssigned equals
					// "N". The filter is appended, so criteria the caller already added stay in
					// place.
					whereOperatives.Add(new IDOperativeByCommonID("CDR.Building", "Review.IsAssigned", ComparisonOperator.Equals, "N"));
				}
			}

        }
    }
}
