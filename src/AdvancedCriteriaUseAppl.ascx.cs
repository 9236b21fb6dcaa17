/*
 * Backs the use-application advanced-search user control, whose designer setup only hooks Load to
 * an empty Page_Load. The static helper reads the applicant type and the location type from the
 * applet. It asks the address and asset child applets for their criteria and builds parcel and
 * property matches itself. Each location criterion targets the application's associated properties
 * in the WHERE set. When the location type is "Y", the same criterion also targets the
 * application's own address, parcel, property or asset for a separate union set.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Search.Logic;
using Welririx.Search.Interface;
using Welririx.CDR.Use;
using Welririx.Core.Data;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Property;
using Welririx.AssetManagement;

namespace Welririx.GIS
{
	public partial class AdvancedCriteriaUseAppl : System.Web.UI.UserControl
	{
		#region Fields

		protected GroupBox gbUseApplication;
		protected GroupBox gbJobApplication;
		protected EditBox ebApNumber;
		protected EditBox ebApplType;
		protected EditBox ebApplicationName;
		protected EditBox ebPriority;
		protected EditBox ebWorkType;
		protected EditBox ebOccupancyType;
		protected GroupBox grpAddress;
		protected UserControlContainer UserControlContainer1;
		protected GroupBox gbSite;
		protected DropDownBox ddbLocationType;
		protected DropDownItem ddiPrimary;
		protected DropDownItem ddiAssociated;
		protected EditBox ebParcel;
		protected EditBox ebProperty;
		protected AssetControl assetControl;
		protected GroupBox gbAppEmp;
		protected DropDownBox ddbApplicantType;
		protected EditBox ebCapacityType;
		protected EditBox ebLastName;
		protected EditBox ebFirstName;
		protected EditBox ebEmployee;
		protected CheckBox cbPrimaryOnly;
		protected CheckBox cbAdvancedSearchOpenRecordCheck;
		protected GroupBox gbMilestoneStatus;
		protected EditBox ebMilestsone;
		protected EditBox ebApplStatus;
		protected SearchRange srProcessedDate;
		protected EditBox _ctl0_srFromProcessedDate;
		protected EditBox _ctl0_srToProcessedDate;
		protected SearchRange srPermitIssuedDate;
		protected EditBox _ctl0_srFromIssueDate;
		protected EditBox _ctl0_srToIssueDate;
		protected SearchRange srFinalizedDate;
		protected EditBox _ctl0_srFromFinalizedDate;
		protected EditBox _ctl0_srToFinalizedDate;
		protected SearchRange srStartDate;
		protected EditBox _ctl0_srFromStartDate;
		protected EditBox _ctl0_srToStartDate;
		protected SearchRange srTempCOOIssuedDate;
		protected EditBox _ctl0_srFromTempCOOIssuedDate;
		protected EditBox _ctl0_srToTempCOOIssuedDate;
		protected SearchRange srCOOIssuedDate;
		protected EditBox _ctl0_srFromCOOIssuedDate;
		protected EditBox _ctl0_srToCOOIssuedDate;
		protected SearchRange srExpireDate;
		protected EditBox _ctl0_srFromExpireDate;
		protected EditBox _ctl0_srToExpireDate;
		protected SearchRange srEndDate;
		protected EditBox _ctl0_srFromEndDate;
		protected EditBox _ctl0_srToEndDate;
        protected GroupBox gbRelatedRecords;
        protected EditBox ebGroupName;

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

		#region public static methods
		/// <summary>
		/// Both collections belong to the caller and are only appended to. whereOperatives receives
		/// any location criteria found. unionOperatives is filled only when the location type is
		/// "Y" and at least one address, parcel, property or asset criterion is present.
		/// </summary>
		public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives, ref DBOperativeCollection unionOperatives)
		{
			Result result = Result.Success;

			object oControlVal;
			string sControlVal;


			#region Advance Search UseApplication
			//applicant type
			oControlVal = applet.GetControlValContaining("ddbApplicantType");
			if (oControlVal != null)
			{
				sControlVal = oControlVal.ToString();
				// A string that is neither a member name nor a number makes Enum.Parse throw. A
				// parsed value other than the three tested members adds no filter.
				UseApplicantType appType = (UseApplicantType)Enum.Parse(typeof(UseApplicantType), sControlVal);
				if (appType == UseApplicantType.PRIMARY_APPLICANT_TYPE)
				{
					whereOperatives.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.Applicants.ApplicantType", ComparisonOperator.EQUAL, UseApplicantType.PRIMARY_APPLICANT_TYPE));
				}
				else if (appType == UseApplicantType.SECONDARY_APPLICANT_TYPE)
				{
					whereOperatives.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.Applicants.ApplicantType", ComparisonOperator.EQUAL, UseApplicantType.SECONDARY_APPLICANT_TYPE));
				}
				else if (appType == UseApplicantType.ALL_APPLICANT_TYPES)
				{
					whereOperatives.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.Applicants.ApplicantType", ComparisonOperator.EQUAL, UseApplicantType.ALL_APPLICANT_TYPES));
				}
			}

			//location type is inside the property criteria control?  why isn't it on the main searchapplet
			oControlVal = applet.GetControlValContaining("ddbLocationType");
			if (oControlVal != null)
			{
				sControlVal = oControlVal.ToString();
				// Becomes true only when the location type is "Y" and some location criterion
				// produced operatives; it alone decides whether unionOperatives is touched.
				bool isUnionSearch = false;
				//whereOperatives may eventually be broken out into searching primary and unioned with secondary
				DBOperativeCollection whereLocationOps = new DBOperativeCollection();
				// The where collections use paths under UseApplication.AssociatedProperties; the
				// union ones use the application's own Address, Parcel, Property or asset paths.
				// The two location collections gather only parcel, property and asset pieces, so
				// they can be ANDed when more than one is present; address criteria never go into
				// them.
				DBOperativeCollection unionParcelOps = new DBOperativeCollection();
				DBOperativeCollection whereAddressOps = new DBOperativeCollection();
				DBOperativeCollection unionPropertyOps = new DBOperativeCollection();
				DBOperativeCollection whereParcelOps = new DBOperativeCollection();
				DBOperativeCollection unionAddressOps = new DBOperativeCollection();
				DBOperativeCollection unionLocationOps = new DBOperativeCollection();
				DBOperativeCollection wherePropertyOps = new DBOperativeCollection();
				DBOperativeCollection linkedLocationOps = new DBOperativeCollection();
				DBOperativeCollection whereAssetOps = new DBOperativeCollection();
                DBOperativeCollection unionAssetOps = new DBOperativeCollection();

				//check for property icon
				linkedLocationOps.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.EQUAL, sControlVal));
				//address search header
				VisualDelegate addressSearchDelegate = applet.FindChild("Welririx.Property.AddressSearchApplet");

				int countBefore;
				VisualApplet childApplet = null;
				if (addressSearchDelegate != null)
				{
					//find the count before adding address search params
					countBefore = whereAddressOps.Count;
					// If the instance lookup fails or yields null, GetSearchParams is skipped and
					// whereAddressOps stays empty. The count check below then also skips the union
					// call, which dereferences childApplet.
					result = applet.GetAppletInstance(out childApplet, addressSearchDelegate.AppletID, addressSearchDelegate.Moniker);
					if ((childApplet != null) && result.IsSuccess)
					{
						result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(), "CDR.Use", "UseApplication.AssociatedProperties.Address", null, whereAddressOps, null, false);
					}
					// countBefore is zero because whereAddressOps was just created, so this asks
					// whether the address applet produced any criteria at all.
					if (whereAddressOps.Count > countBefore)
					{
						//something was added
						if (sControlVal.CompareTo("Y") == 0)
						{
							isUnionSearch = true;
							// Reads the same control values, but the path UseApplication.Address
							// targets the application's own address, giving the union half its
							// address criteria.
							result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(), "CDR.Use", "UseApplication.Address", null, unionAddressOps, null, false);
						}
					}
				}

				// A direct cast: null passes through, but a non-string value would throw
				// InvalidCastException.
				string parcel = (string)applet.GetControlValContaining("ebParcel");
				if (parcel != null && parcel.Length > 0)
				{
					// The parcel match goes into both the parcel-only collection and the location
					// collection, so the final choice below can use either; the property block
					// follows the same pattern.
					whereParcelOps.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.AUTOMATIC, parcel));

					whereLocationOps.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.AUTOMATIC, parcel));
					if (sControlVal.CompareTo("Y") == 0)
					{
						isUnionSearch = true;
						unionParcelOps.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.Parcel.ParcelID", ComparisonOperator.AUTOMATIC, parcel));
						unionLocationOps.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.Parcel.ParcelID", ComparisonOperator.AUTOMATIC, parcel));
					}
				}

				string property = (string)applet.GetControlValContaining("ebProperty");
				if (property != null && property.Length > 0)
				{
					wherePropertyOps.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.AssociatedProperties.Property.PropertyID", ComparisonOperator.AUTOMATIC, property));
					whereLocationOps.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.AssociatedProperties.Property.PropertyID", ComparisonOperator.AUTOMATIC, property));
					if (sControlVal.CompareTo("Y") == 0)
					{
						isUnionSearch = true;
						unionPropertyOps.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.Property.PropertyID", ComparisonOperator.AUTOMATIC, property));
						unionLocationOps.Add(new IDOperativeByCommonID("CDR.Use", "UseApplication.Property.PropertyID", ComparisonOperator.AUTOMATIC, property));
					}
				}

				//check for asset search header and asset applet
				string assetControlMoniker = "";
				VisualDelegateCollection childDelegates = applet.GetChildDelegates();
				// If several child monikers carry the asset-control prefix, the last one wins. The
				// NULL applet moniker is excluded, and with no match the moniker stays empty.
				foreach (VisualDelegate childDelegate in childDelegates)
				{
					if (childDelegate.Moniker.IndexOf("Welririx.AssetManagement.AssetControl_") > -1 && childDelegate.Moniker != "Welririx.AssetManagement.AssetControl_NULLApplet")
					{
						assetControlMoniker = childDelegate.Moniker;
					}
				}

				VisualDelegate assetDelegate = applet.FindChild(assetControlMoniker);
				childApplet = null;
				if (assetDelegate != null)
				{
					countBefore = whereAssetOps.Count;
					result = applet.GetAppletInstance(out childApplet, assetDelegate.AppletID, assetDelegate.Moniker);
					if (childApplet != null && result.IsSuccess)
					{
						// This overload takes no control-value enumerator and writes asset
						// criteria under the associated-properties path.
						result = childApplet.GetSearchParams("CDR.Use", "UseApplication.AssociatedProperties", null, whereAssetOps, null, false);
					}

					if (whereAssetOps.Count > countBefore)
					{
						//something was added
						if (sControlVal.CompareTo("Y") == 0)
						{
							isUnionSearch = true;
							result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(), "CDR.Use", "UseApplication", null, unionAssetOps, null, false);
							// The asset criteria are nested into a single entry, so they count as
							// one location piece in the count-greater-than-one checks below.
							unionLocationOps.Add(new IDOpNestCollection(unionAssetOps, Concatinator.OR, Concatinator.AND));
						}
						whereLocationOps.Add(new IDOpNestCollection(whereAssetOps, Concatinator.OR, Concatinator.AND));
					}
				}

				if (isUnionSearch)
				{
					// Runs before any location operatives reach whereOperatives. The union half
					// therefore copies only the caller's operatives and the applicant-type filter,
					// then gets its own location criteria.
					foreach (IDOperative o in whereOperatives)
					{
						unionOperatives.Add(o);
					}

					// More than one entry means at least two of parcel, property and asset, which
					// are ANDed; otherwise only the first non-empty of address, parcel, property
					// and asset is added. Example: address plus parcel with "Y" leaves one entry
					// in unionLocationOps, so only unionAddressOps is added.
					if (unionLocationOps.Count > 1)
					{
						unionOperatives.Add(new IDOpNestCollection(unionLocationOps, Concatinator.AND, Concatinator.AND));
					}
					else if (unionAddressOps.Count > 0)
					{
						unionOperatives.Add(unionAddressOps);
					}
					else if (unionParcelOps.Count > 0)
					{
						unionOperatives.Add(unionParcelOps);
					}
					else if (unionPropertyOps.Count > 0)
					{
						unionOperatives.Add(unionPropertyOps);
					}
					else if (unionAssetOps.Count > 0)
					{
						unionOperatives.Add(unionAssetOps);
					}
				}

				// Address criteria go in on their own whenever present, regardless of which
				// parcel, property or asset collection is chosen below.
				if (whereAddressOps.Count > 0)
				{
					whereOperatives.Add(whereAddressOps);
				}

				// This follows the same rule as the union half. For example, parcel plus property
				// gives two entries in whereLocationOps, which are ANDed, while a parcel alone adds just whereParcelOps.
				if (whereLocationOps.Count > 1)
				{
					whereOperatives.Add(new IDOpNestCollection(whereLocationOps, Concatinator.AND, Concatinator.AND));
				}
				else if (whereParcelOps.Count > 0)
				{
					whereOperatives.Add(whereParcelOps);
				}
				else if (wherePropertyOps.Count > 0)
				{
					whereOperatives.Add(wherePropertyOps);
				}
				else if (whereAssetOps.Count > 0)
				{
					whereOperatives.Add(whereAssetOps);
				}

				if (whereLocationOps.Count > 0)
				{
					whereOperatives.Add(linkedLocationOps);
				}
			}

			#endregion
		}
		#endregion
	}
}
