/*
 * Turns the yes/no drop-downs of the advanced service request search into date and flag where
 * operatives in the CRM product family. GatherMiscSearchCriteria asks the applet for each of seven
 * drop-down values by ID. For each value that is exactly YES or NO, it appends one operative to
 * the caller's collection, and nothing already in that collection is removed. Date drop-downs
 * compare a ServiceRequest date field against DateTime.Today, and flag drop-downs compare a flag
 * field with Y. The edit boxes and search ranges declared here are not read by this method.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Source;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Xml.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.GIS
{
    public class AdvancedCriteriaServiceRequest : System.Web.UI.UserControl
    {
        /// <summary>
        /// Designer-bound controls. Only the drop-down IDs appear in GatherMiscSearchCriteria, and
        /// their values are fetched through the applet, not through these fields.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox grpGeneral;
        protected Welririx.UI.Web.Controls.EditBox ebSRNum;
        protected Welririx.UI.Web.Controls.EditBox ebReqType;
        protected Welririx.UI.Web.Controls.EditBox ebArea;
        protected Welririx.UI.Web.Controls.EditBox ebSubarea;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.EditBox ebResp;
        protected Welririx.UI.Web.Controls.EditBox ebSource;
        protected Welririx.UI.Web.Controls.EditBox ebReferenceNumber;
        protected Welririx.UI.Web.Controls.EditBox ebInspector;
        protected Welririx.UI.Web.Controls.EditBox ebResCode;
        protected Welririx.UI.Web.Controls.EditBox ebTakenby;
        protected Welririx.UI.Web.Controls.GroupBox grpAddress;
        protected Welririx.UI.Web.Controls.UserControlContainer ServiceReqAddrCtrlContainer;
        protected Welririx.UI.Web.Controls.GroupBox grpSrchRanges;
        protected Welririx.UI.Web.Controls.DropDownBox ddbAssigned;
        protected Welririx.UI.Web.Controls.DropDownItem dd1_both;
        protected Welririx.UI.Web.Controls.DropDownItem dd1_yes;
        protected Welririx.UI.Web.Controls.DropDownItem dd1_no;
        protected Welririx.UI.Web.Controls.DropDownBox ddbScheduled;
        protected Welririx.UI.Web.Controls.DropDownItem dd2_both;
        protected Welririx.UI.Web.Controls.DropDownItem dd2_yes;
        protected Welririx.UI.Web.Controls.DropDownItem dd2_no;
        protected Welririx.UI.Web.Controls.SearchRange srScheduled;
        protected Welririx.UI.Web.Controls.EditBox _ctl0_SearchRange6FromRangeBox;
        protected Welririx.UI.Web.Controls.EditBox _ctl0_SearchRange6ToRangeBox;
        protected Welririx.UI.Web.Controls.DropDownBox ddbStarted;
        protected Welririx.UI.Web.Controls.DropDownItem dd4_both;
        protected Welririx.UI.Web.Controls.DropDownItem dd4_yes;
        protected Welririx.UI.Web.Controls.DropDownItem dd4_no;
        protected Welririx.UI.Web.Controls.SearchRange srStarted;
        protected Welririx.UI.Web.Controls.DropDownBox ddbCompleted;
        protected Welririx.UI.Web.Controls.DropDownItem dd6_both;
        protected Welririx.UI.Web.Controls.DropDownItem dd6_yes;
        protected Welririx.UI.Web.Controls.DropDownItem dd6_no;
        protected Welririx.UI.Web.Controls.SearchRange srCompleted;
        protected Welririx.UI.Web.Controls.DropDownBox ddbResolved;
        protected Welririx.UI.Web.Controls.DropDownItem dd12_both;
        protected Welririx.UI.Web.Controls.DropDownItem dd12_yes;
        protected Welririx.UI.Web.Controls.DropDownItem dd12_no;
        protected Welririx.UI.Web.Controls.SearchRange srResolved;
        protected Welririx.UI.Web.Controls.DropDownBox ddbDue;
        protected Welririx.UI.Web.Controls.DropDownItem dd5_both;
        protected Welririx.UI.Web.Controls.DropDownItem dd5_yes;
        protected Welririx.UI.Web.Controls.DropDownItem dd5_no;
        protected Welririx.UI.Web.Controls.SearchRange srDue;
        protected Welririx.UI.Web.Controls.DropDownBox ddbRequestedDate;
        protected Welririx.UI.Web.Controls.DropDownItem dd7_both;
        protected Welririx.UI.Web.Controls.DropDownItem dd7_yes;
        protected Welririx.UI.Web.Controls.DropDownItem dd7_no;
        protected Welririx.UI.Web.Controls.SearchRange srRequestedDate;
        protected Welririx.UI.Web.Controls.EditBox _ctl0_SearchRange11FromRangeBox;
        protected Welririx.UI.Web.Controls.EditBox _ctl0_SearchRange11ToRangeBox;

		#region Page Load
		protected void Page_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// InitializeComponent runs first so Page_Load is attached to Load; Page_Load itself does
		/// nothing.
		/// </summary>
		override protected void OnInit(System.EventArgs e)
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

        #region Add in search operatives
        /// <summary>
        /// Gathers the location specific searching criteria.
        /// </summary>
        /// <param name="applet">The applet.</param>
        /// <param name="whereOperatives">The where operatives.</param>
        public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives)
        {
            // search operatives
            // replace all the specific field search conditions with overall conditions

            string val = NullDefault.StringDefault;

            // Operatives are appended in the order of the drop-downs below, RequestedDate first
            // and Due last, after anything the caller already added. A null value skips that
            // drop-down.
            Object ddbVal = applet.GetControlValContaining("ddbRequestedDate");
            if (ddbVal != null)
            {
                // val is reassigned from each drop-down before it is tested, so its initial
                // NullDefault value is never compared. Equals is an exact ordinal comparison, so
                // any other text, including yes in lower case, adds nothing.
                val = ddbVal.ToString();
                if (val.Equals("YES"))
                {
                    // With YES, only requests whose InitiatedDateTime is at or after midnight at
                    // the start of today, in server local time, are kept. One initiated at 08:30
                    // today matches; one from yesterday evening does not.
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.InitiatedDateTime", ComparisonOperator.GE, DateTime.Today));
                }
                else if (val.Equals("NO"))
                {
                    // NO is the opposite cutoff on the same field: strictly before today's
                    // midnight.
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.InitiatedDateTime", ComparisonOperator.LT, DateTime.Today));
                }

            }

            // The Assigned and Resolved drop-downs filter on flag fields rather than dates, so the
            // today cutoff does not apply to them.
            ddbVal = applet.GetControlValContaining("ddbAssigned");
            if (ddbVal != null)
            {
                val = ddbVal.ToString();
                if (val.Equals("YES"))
                {
                    // YES compares IsAssigned with Y using EQCASEINS. NO uses NECASEINS against Y,
                    // so the NO operative matches values other than Y.
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.IsAssigned", ComparisonOperator.EQCASEINS, "Y"));
                }
                else if (val.Equals("NO"))
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.IsAssigned", ComparisonOperator.NECASEINS, "Y"));
                }

            }

            ddbVal = applet.GetControlValContaining("ddbScheduled");
            if (ddbVal != null)
            {
                val = ddbVal.ToString();
                if (val.Equals("YES"))
                {
                    // Scheduled, Started, Completed and Due use the same today cutoff as
                    // RequestedDate, each on its own date field.
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.ScheduledStartDateTime", ComparisonOperator.GE, DateTime.Today));
                }
                else if (val.Equals("NO"))
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.ScheduledStartDateTime", ComparisonOperator.LT, DateTime.Today));
                }

            }

            ddbVal = applet.GetControlValContaining("ddbStarted");
            if (ddbVal != null)
            {
                val = ddbVal.ToString();
                if (val.Equals("YES"))
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.StartDateTime", ComparisonOperator.GE, DateTime.Today));
                }
                else if (val.Equals("NO"))
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.StartDateTime", ComparisonOperator.LT, DateTime.Today));
                }
            }

            ddbVal = applet.GetControlValContaining("ddbCompleted");
            if (ddbVal != null)
            {
                val = ddbVal.ToString();
                if (val.Equals("YES"))
                {
                    // The Completed drop-down filters on InspectedDateTime.
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.InspectedDateTime", ComparisonOperator.GE, DateTime.Today));
                }
                else if (val.Equals("NO"))
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.InspectedDateTime", ComparisonOperator.LT, DateTime.Today));
                }
            }

            ddbVal = applet.GetControlValContaining("ddbResolved");
            if (ddbVal != null)
            {
                val = ddbVal.ToString();
                if (val.Equals("YES"))
                {
                    // Resolved uses the same pair of Y comparisons as Assigned, on IsResolved.
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.IsResolved", ComparisonOperator.EQCASEINS, "Y"));
                }
                else if (val.Equals("NO"))
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.IsResolved", ComparisonOperator.NECASEINS, "Y"));
                }
            }

            ddbVal = applet.GetControlValContaining("ddbDue");
            if (ddbVal != null)
            {
                val = ddbVal.ToString();
                if (val.Equals("YES"))
                {
                    // DateTime.Today is read again for each operative, so all cutoffs in one call
                    // fall on the same day unless the call spans midnight.
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.DueDateTime", ComparisonOperator.GE, DateTime.Today));
                }
                else if (val.Equals("NO"))
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.DueDateTime", ComparisonOperator.LT, DateTime.Today));
                }
            }
        }
        #endregion
    }
}
