/*
 * Backs the incident advanced-search user control. The designer setup only hooks Load to an empty
 * Page_Load. The static helper turns control values read from the map applet into extra WHERE
 * operatives, appending them to the caller's collection and adding nothing for a missing or empty
 * value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.CDR;
using Welririx.CDR.Incident;
using Welririx.Exities.Incident;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Assets.Incident;
using Welririx.Search.Interface;
using Welririx.Search.Logic;


namespace Welririx.GIS
{
	public partial class AdvancedCriteriaIncident : System.Web.UI.UserControl
	{

		#region Fields
		protected GroupBox GroupBox1;
		protected EditBox ebIncidentKey;
		protected EditBox ebIncidentType;
		protected EditBox ebProblem;
		protected EditBox ebStatus;
		protected EditBox ebSource;
		protected EditBox ebVIN;
		protected AssetControl ebAsset;
		protected EditBox ebParcel;
		protected EditBox ebProperty;
		protected EditBox ebCreatedBy;
		protected SearchRange srCreationDate;
		protected EditBox ebFromCreationDate;
		protected EditBox ebToCreationDate;
		protected SearchRange srIncidentDate;
		protected EditBox ebFromIncidentDate;
		protected EditBox ebToIncidentDate;
		protected GroupBox grpAddress;
		protected UserControlContainer IncidentAddrCtrlContainer;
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
		/// Runs two independent checks, asset type first and then VIN. The ref collection is only
		/// appended to and never replaced, so criteria the caller already gathered stay in place.
		/// </summary>
		public static void GatherMiscSearchCriteria(MainMapApplet applet, ref Welririx.Core.Data.DBOperativeCollection whereOperatives)
		{

			object oControlVal;

			//Comp asset search
			oControlVal = applet.GetControlValContaining("ebAssettypecodeEB");
			if (oControlVal != null)
			{
				if (!string.IsNullOrEmpty(oControlVal.ToString()))
				{
					// Only the join between the incident and incident-component tables is added
					// here; this method does not turn the asset type value itself into a filter.
					whereOperatives.Add(new IDOpFreeForm(" INCDNT.INCKEY = INCCOMP.INCKEY "));
				}
			}

			oControlVal = applet.GetControlValContaining("ebVIN");

			if (oControlVal != null)
			{
				string sVIN = applet.GetControlValContaining("ebVIN").ToString();

				if (sVIN != "")
				{
					// An entered VIN always adds a pair of operatives: an EQUAL match on the
					// vehicle VIN code and the join to the vehicle detail table.
					whereOperatives.Add(new IDOperativeByCommonID("Incident", "IncidentVehicles.VINNumber.Code", ComparisonOperator.EQUAL, sVIN));
					whereOperatives.Add(new IDOpFreeForm(" AND INCDNT.INCKEY = INCVEHDTL.INCIDENT"));
				}
			}
		}
	}
}
