/*
 * Backs the review advanced-search user control. The designer setup only hooks Load to an empty
 * Page_Load, and the static helper adds one optional filter to the caller's WHERE operatives,
 * based on the unassigned-only checkbox.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Market;
using Welririx.CDR.Use;

namespace Welririx.GIS
{
	public partial class AdvancedCriteriaUseReview : System.Web.UI.UserControl
	{
		#region Fields
		protected EditBox ebApNumber;
		protected EditBox ebApplType;
		protected EditBox ebPriority;
		protected EditBox ebApplName;
		protected SearchRange srIssuedDate;
		protected SearchRange srScheduledDate;
		protected SearchRange srStartedDate;
		protected SearchRange srCompletedDate;
		protected SearchRange srDueDate;
		protected EditBox ebParcel;
		protected EditBox Editbox1;
		protected AssetControl assetControl;
		protected SearchRange srReviewNo;
		protected EditBox ebReviewType;
		protected EditBox ebAssignedTo;
		protected EditBox ebDepartment;
		protected EditBox ebCompBy;
		protected EditBox ebResult;
		protected CheckBox cbAdvancedSearchUnassignedOnly;
		protected CheckBox cbAdvancedSearchOpenRecordCheck;
		protected GroupBox grpAddress;
		protected UserControlContainer UseReviewAddrCtrlContainer;
		#endregion
		protected void Page_Load(object sender, System.EventArgs e) 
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
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}


		/// <summary>
		/// Only appends to the caller's collection. A missing checkbox value or an unchecked box
		/// leaves whereOperatives exactly as it was passed in.
		/// </summary>
		public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives)
		{
			object oControlVal;

			#region Unassigned

			oControlVal = applet.GetControlValContaining("cbAdvancedSearchUnassignedOnly");
			if (oControlVal != null)
			{
				// An unboxing cast: the value must be a boxed bool, or an InvalidCastException is
				// thrown.
				bool showUnassignedOnly = (bool)oControlVal;
				if (showUnassignedOnly)
				{
					// A checked box keeps only reviews whose IsAssigned equals "N"; no filter
					// exists here for assigned-only reviews.
					whereOperatives.Add(new IDOperativeByCommonID("CDR.Use", "Review.IsAssigned", ComparisonOperator.EQUAL, "N"));
				}
			}
			#endregion
		}
	}
}
