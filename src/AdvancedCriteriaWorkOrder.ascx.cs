/*
 * Holds the fields for a work-order search form and a static method that turns six yes/no/both
 * dropdowns into query conditions. GatherMiscSearchCriteria looks up each dropdown through the map
 * applet by a name fragment. For "YES" or "NO" it appends one IDOperativeByCommonID to the
 * caller's collection; a null lookup or any other value adds nothing. Four dropdowns test a Y
 * flag, while the initiated and due dropdowns compare a date with today's date. SearchTypes is an
 * abstract UserControl base that only attaches an empty Load handler during OnInit.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;

namespace Welririx.GIS
{
    /// <summary>
    /// Search-criteria user control for work orders; its Load handler does nothing, and its
    /// criteria logic is static, so it needs no instance state.
    /// </summary>
    public class AdvancedCriteriaWorkOrder : UserControl
    {
        #region Controls

        protected GroupBox grpGeneral;
        protected EditBox ebWONumber;
        protected EditBox ebMaintType;
        protected EditBox ebCrew;
        protected EditBox ebArea;
        protected EditBox ebRequestNumber;
        protected EditBox ebActivity;
        protected EditBox ebProblem;
        protected EditBox ebProject;
        protected EditBox ebSubArea;
        protected EditBox ebGroupProject;
        protected EditBox ebMilestone;
        protected EditBox ebPriority;
        protected EditBox ebReferenceNumber;
        protected AssetControl AssetControl1;
        protected GroupBox grpAddress;
        protected UserControlContainer WorkOrderAddrCtrlContainer;
        protected GroupBox GroupBox2;
        /// <summary>
        /// The static search method never reads this field or its items; it finds the dropdown's
        /// value through the applet by the "ddbAssigned" fragment.
        /// </summary>
        protected DropDownBox ddbAssigned;
        protected DropDownItem dd_both;
        protected DropDownItem dd_yes;
        protected DropDownItem dd_no;
        protected EditBox ebAssignedTo;
        protected DropDownBox ddbInitiated;
        protected DropDownItem dd1_both;
        protected DropDownItem dd1_yes;
        protected DropDownItem dd1_no;
        protected SearchRange srInitiated;
        protected EditBox ebInitiatedby;
        protected DropDownBox ddbScheduled;
        protected DropDownItem dd2_both;
        protected DropDownItem dd2_yes;
        protected DropDownItem dd2_no;
        protected SearchRange srScheduled;
        protected DropDownBox ddbStarted;
        protected DropDownItem dd4_both;
        protected DropDownItem dd4_yes;
        protected DropDownItem dd4_no;
        protected SearchRange srStarted;
        protected DropDownBox ddbDue;
        protected DropDownItem dd5_both;
        protected DropDownItem dd5_yes;
        protected DropDownItem dd5_no;
        protected SearchRange srDue;
        protected DropDownBox ddbCompleted;
        protected DropDownItem dd6_both;
        protected DropDownItem dd6_yes;
        protected DropDownItem dd6_no;
        protected SearchRange srCompleted;
        protected EditBox ebCompletedBy;
        #endregion

        /// <summary>
        /// Page load processing
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguemnts</param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region WORK ORDER MISC CRITERIA
        /// <summary>
        /// Gather critiera for query on work orders.
        /// </summary>
        /// <param name="applet">map applet</param>
        /// <param name="whereOperatives">stores misc search criteria</param>
        public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives)
        {
            // Holds the raw value from the applet, which may be null when no control matches or
            // none is set.
            object controlValue;
            string curval;

            // The same pattern repeats for each dropdown. The control value is re-read into
            // controlValue, so an earlier result never carries over to the next check.
            controlValue = applet.GetControlValContaining("ddbAssigned");
            // A null value skips this flag entirely, so the query is not filtered on assignment.
            if (controlValue != null)
            {
                curval = controlValue.ToString();
                // string.Equals is case-sensitive here, so "yes" or a "both" choice adds no
                // operative and leaves the flag unfiltered.
                if (curval.Equals("YES"))
                {
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsAssigned", ComparisonOperator.Equals, "Y"));
                }
                else if (curval.Equals("NO"))
                {
                    // "NO" is written as not equal to Y rather than equal to N, so any stored
                    // value other than Y is treated as not assigned.
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsAssigned", ComparisonOperator.NotEquals, "Y"));
                }
            }
            controlValue = applet.GetControlValContaining("ddbInitiated");
            if (controlValue != null)
            {
                curval = controlValue.ToString();
                if (curval.Equals("YES"))
                {
                    // DateTime.Today is local midnight of the current day. Run on any day, an
                    // order initiated at 09:30 that day matches YES, and one initiated at 23:59
                    // the day before matches NO.
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.InitiatedDateTime", ComparisonOperator.IsOnOrAfter, DateTime.Today));
                }
                else if (curval.Equals("NO"))
                {
                    // IsBefore today is the exact complement of IsOnOrAfter today, so YES and NO
                    // split the non-null dates with no overlap.
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.InitiatedDateTime", ComparisonOperator.IsBefore, DateTime.Today));
                }
            }
            controlValue = applet.GetControlValContaining("ddbScheduled");
            if (controlValue != null)
            {
                curval = controlValue.ToString();
                if (curval.Equals("YES"))
                {
                    // Same Y-flag pattern as the assigned dropdown, applied to the scheduled flag.
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsScheduled", ComparisonOperator.Equals, "Y"));
                }
                else if (curval.Equals("NO"))
                {
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsScheduled", ComparisonOperator.NotEquals, "Y"));
                }
            }
            controlValue = applet.GetControlValContaining("ddbStarted");
            if (controlValue != null)
            {
                curval = controlValue.ToString();
                if (curval.Equals("YES"))
                {
                    // Same Y-flag pattern, applied to whether work has started.
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsWorkStarted", ComparisonOperator.Equals, "Y"));
                }
                else if (curval.Equals("NO"))
                {
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsWorkStarted", ComparisonOperator.NotEquals, "Y"));
                }
            }

            controlValue = applet.GetControlValContaining("ddbDue");
            if (controlValue != null)
            {
                curval = controlValue.ToString();
                if (curval.Equals("YES"))
                {
                    // YES matches due dates strictly before midnight today. An order due at 08:00
                    // the day before matches, and one due at 00:00 today does not.
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime", ComparisonOperator.LessThan, DateTime.Today));
                }
                else if (curval.Equals("NO"))
                {
                    // GreaterThanOrEquals puts an order due exactly at today's midnight under NO,
                    // mirroring the strict LessThan above.
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime", ComparisonOperator.GreaterThanOrEquals, DateTime.Today));
                }
            }

            controlValue = applet.GetControlValContaining("ddbCompleted");
            if (controlValue != null)
            {
                curval = controlValue.ToString();
                if (curval.Equals("YES"))
                {
                    // Same Y-flag pattern, applied to completion; it is the last check, and
                    // whereOperatives is updated in place through ref.
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.Equals, "Y"));
                }
                else if (curval.Equals("NO"))
                {
                    whereOperatives.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.NotEquals, "Y"));
                }
            }

        }
        #endregion

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit so that the Load handler is attached before
        /// the Load event can fire.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Calling the base class keeps the standard UserControl init behaviour.
            base.OnInit(e);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
 
    }

    /// <summary>
    /// Use as base class for a search user control instead of the standard UserControl class.
    /// </summary>
    abstract public class SearchTypes : System.Web.UI.UserControl
    {
        /// <summary>
        /// Empty handler; it is attached only by InitializeComponent below.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Same order as the work-order control: the handler is wired first, then base
        /// initialisation runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // The base call keeps the normal UserControl init sequence for derived search
            // controls.
            base.OnInit(e);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }


}
