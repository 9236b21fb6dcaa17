using System;

// Welririx References
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Log;
using Welririx.Gis.MapLib;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.CollectionExtenders;

namespace Welririx.GIS
{
	/// <summary>
	/// Our Advanced GenSearch.
	/// </summary>
	public class AdvancedCriteriaBuildingPermitAppl: System.Web.UI.UserControl
	{
        #region Web Form Designer generated code
        /// <summary>
        /// Calls InitializeComponent before base.OnInit so the Page_Load handler is attached to
        /// Load before base initialization runs and before the Load event is raised.
        /// </summary>
        override protected void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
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
        /// Declared controls are only markers here; GatherMiscSearchCriteria is static and reads no
        /// field, so criteria come from the applet's control values looked up by name fragments
        /// such as "ddbApplicantType", "ddbLocationType", "ebParcel" and "ebProperty".
        /// </summary>
        protected GroupBox gbBuildingApplication;
        protected GroupBox gbJobApplication;
        protected EditBox ebApNumber;
        protected EditBox ebApplType;
        protected EditBox ebApplicationName;
        protected EditBox ebPriority;
        protected EditBox ebWorkType;
        protected EditBox ebOccupancyType;

        protected GroupBox grpAddress;
        protected UserControlContainer UserControlContainer1;

        //JobSite Components
        protected GroupBox gbSite;
        /// <summary>
        /// Its value is compared with "Y" in GatherMiscSearchCriteria; "Y" adds a second, union
        /// search against the application's own address, parcel, property and asset, and is also
        /// the value matched against isLinkedLocation.
        /// </summary>
        protected DropDownBox ddbLocationType;
        protected DropDownItem ddiPrimary;
        protected DropDownItem ddiAssociated;
        protected EditBox ebParcel;
        protected EditBox ebProperty;
        protected AssetControl assetControl;

        // Applicant Contacts
        protected GroupBox gbAppEmp;
        /// <summary>
        /// Its value is parsed with Enum.Parse as a BuildingApplicantType, so the item values must
        /// be names or numbers of that enum.
        /// </summary>
        protected DropDownBox ddbApplicantType;
        protected DropDownItem ddiNone;

        protected DropDownItem ddiPropertyOwner;
        protected DropDownItem ddiContractor;
        protected DropDownItem ddiOtherContact;
        protected EditBox ebCapacityType;
        protected EditBox ebLastName;
        protected EditBox ebFirstName;
        protected EditBox ebEmployee;

        protected CheckBox cbPrimaryOnly;
        protected CheckBox cbAdvancedSearchOpenRecordCheck; // Open Record Only Check Box

        protected EditBox ebMilestsone;
        protected GroupBox gbMilestoneStatus;

        /// <summary>
        /// Each SearchRange is followed by the From and To edit boxes of that range.
        /// </summary>
        protected SearchRange srProcessedDate;
        protected EditBox _ctl0_srFromProcessedDate;
        protected EditBox _ctl0_srToProcessedDate;
        protected SearchRange srPermitIssuedDate;
        protected EditBox _ctl0_srFromIssueDate;
        protected EditBox _ctl0_srToIssueDate;
        protected SearchRange srFinalizedDate;
        protected EditBox _ctl0_srFromFinalizedDate;
        protected EditBox _ctl0_srToFinalizedDate;
        protected EditBox ebApplStatus;
        protected SearchRange srTempCOOIssuedDate;
        protected EditBox _ctl0_srFromTempCOOIssuedDate;
        protected EditBox _ctl0_srToTempCOOIssuedDate;
        protected SearchRange srCOOIssuedDate;
        protected EditBox _ctl0_srFromCOOIssuedDate;
        protected EditBox _ctl0_srToCOOIssuedDate;
        protected SearchRange srExpireDate;
        protected EditBox _ctl0_srFromExpireDate;
        protected EditBox _ctl0_srToExpireDate;

        //Related Records
        protected GroupBox gbRelatedRecords;
        protected EditBox ebGroupName;
        protected EditBox ebProjectNoEditBox;
        protected SearchRange srModelBatchNo;
        protected EditBox _ctl0_srFromBatchNo;
        protected EditBox _ctl0_srToBatchNo;

	    /// <summary>
	    /// Does no load-time work; search criteria are collected later through the static
	    /// GatherMiscSearchCriteria.
	    /// </summary>
	    protected void Page_Load(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// Gathers any misc search criteria outside of it's controls.
        /// </summary>
        /// <param name="applet">The applet containing this control, and, from which to get control values.</param>
        /// <param name="whereOperatives">The main WHERE clause ids</param>
        /// <param name="unionOperatives">The separate WHERE clause ids</param>
        public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives, ref DBOperativeCollection unionOperatives)
        {
            // Reused to hold the string form of each control value read below.
            string val;
            // Holds the status of the last child-applet call; only the GetAppletInstance results
            // gate the follow-up GetSearchParams calls.
            Result result = Result.Success;
            #region Applicant Type
            // A null value means no applicant type was chosen, and no applicant criterion is
            // added.
            object controlVal = applet.GetControlValContaining("ddbApplicantType");
            if (controlVal != null)
            {
                val = controlVal.ToString();
                // Enum.Parse throws if the value is not a BuildingApplicantType name or number; a
                // parsed value other than the three tested below adds no operative.
                CDR.Building.BuildingApplicantType applicantType = (CDR.Building.BuildingApplicantType)Enum.Parse(typeof(CDR.Building.BuildingApplicantType), val);
                if (applicantType == CDR.Building.BuildingApplicantType.OtherContact)
                {
                    // Adds one equality operative on the applicant type; each branch differs only
                    // in the enum value compared.
                    whereOperatives.Add(new IDOperativeByCommonID("CDR.Building",
                        "BuildingApplication.Applicants.ApplicantType", ComparisonOperator.Equals,
                        CDR.Building.BuildingApplicantType.OtherContact));
                }
                else if (applicantType == CDR.Building.BuildingApplicantType.ProjectOwner)
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CDR.Building",
                        "BuildingApplication.Applicants.ApplicantType", ComparisonOperator.Equals,
                        CDR.Building.BuildingApplicantType.ProjectOwner));
                }
                else if (applicantType == CDR.Building.BuildingApplicantType.Contractor)
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CDR.Building",
                        "BuildingApplication.Applicants.ApplicantType", ComparisonOperator.Equals,
                        CDR.Building.BuildingApplicantType.Contractor));
                }
            }
            #endregion

            #region Job Site
            controlVal = applet.GetControlValContaining("ddbLocationType");
            // Every job-site criterion below is gathered only when a location type was chosen;
            // without it, address, parcel, property and asset criteria are all skipped.
            if (controlVal != null)
            {
                val = controlVal.ToString();
                // Becomes true only when val is "Y" and at least one address, parcel, property or
                // asset criterion was found.
                bool isUnionSearch = false;
                DBOperativeCollection gatherSite = new DBOperativeCollection();
                DBOperativeCollection smUnion = new DBOperativeCollection();
                DBOperativeCollection addressWhere = new DBOperativeCollection();
                DBOperativeCollection addressSearchUnion = new DBOperativeCollection();
                DBOperativeCollection parcelUnion = new DBOperativeCollection();
                DBOperativeCollection propUnion = new DBOperativeCollection();
                DBOperativeCollection parcelWhere = new DBOperativeCollection();
                DBOperativeCollection propertyWhere = new DBOperativeCollection();
                DBOperativeCollection assetWhere = new DBOperativeCollection();
                DBOperativeCollection assetPropertyUnion = new DBOperativeCollection();
                // Added to whereOperatives at the end only if parcel, property or asset criteria
                // exist, so an address-only search is not restricted by isLinkedLocation.
                DBOperativeCollection linkedLocation = new DBOperativeCollection();

                //preset Link ID (primary or non-primary)
                linkedLocation.Add(new IDOperativeByCommonID("CDR.Building", "BuildingApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equals, val));

                // Address Search
                VisualDelegate addressSearchDelegate = applet.FindChild("Welririx.Property.AddressSearchApplet");
                VisualApplet childApplet = null;

                if (addressSearchDelegate != null)
                {
                    // addressWhere is new and empty here, so groupCount is 0; a higher count after
                    // the call shows the address child applet contributed criteria.
                    int groupCount = addressWhere.Count;
                    result = applet.GetAppletInstance(out childApplet, addressSearchDelegate.AppletID, addressSearchDelegate.Moniker);
                    if ((childApplet != null) && result.IsSuccess)
                    {
                        // The child applet receives an enumerator over this applet's control
                        // values, so it builds its criteria from the same form input under the
                        // AssociatedProperties.Address path.
                        result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(),
                            "CDR.Building", "BuildingApplication.AssociatedProperties.Address", null, addressWhere, null, false);
                    }
                    // The same address input is gathered again under BuildingApplication.Address
                    // into addressSearchUnion for the union search.
                    if (addressWhere.Count > groupCount && val.CompareTo("Y") == 0)
                    {
                        isUnionSearch = true;
                        result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(),
                            "CDR.Building", "BuildingApplication.Address", null, addressSearchUnion, null, false);
                    }
                }

                // Parcel Search
                string parcelId = (string)applet.GetControlValContaining("ebParcel");
                // Empty or missing parcel text adds nothing.
                if (parcelId != null && parcelId.Length > 0)
                {
                    parcelWhere.Add(new IDOperativeByCommonID("CDR.Building", "BuildingApplication.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.Contains, parcelId));
                    // A separate instance from the one in parcelWhere, so the two
                    // collections never hold the same operative object.
                    IDOperativeByCommonID siteOperative = new IDOperativeByCommonID("CDR.Building", "BuildingApplication.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.Contains, parcelId);
                    gatherSite.Add(siteOperative);
                    // For a "Y" location type the parcel ID is also matched against the
                    // application's own parcel; the operative goes into parcelUnion and a separate
                    // instance into smUnion.
                    if (val.CompareTo("Y") == 0)
                    {
                        isUnionSearch = true;
                        parcelUnion.Add(new IDOperativeByCommonID("CDR.Building", "BuildingApplication.Parcel.ParcelID", ComparisonOperator.Contains, parcelId));
                        smUnion.Add(new IDOperativeByCommonID("CDR.Building", "BuildingApplication.Parcel.ParcelID", ComparisonOperator.Contains, parcelId));
                    }
                }

                // Property Search
                string propertyId = (string)applet.GetControlValContaining("ebProperty");
                if (propertyId != null && propertyId.Length > 0)
                {
                    propertyWhere.Add(new IDOperativeByCommonID("CDR.Building", "BuildingApplication.AssociatedProperties.Property.PropertyID", ComparisonOperator.Contains, propertyId));
                    IDOperativeByCommonID siteOperative = new IDOperativeByCommonID("CDR.Building", "BuildingApplication.AssociatedProperties.Property.PropertyID", ComparisonOperator.Contains, propertyId);
                    gatherSite.Add(siteOperative);
                    if (val.CompareTo("Y") == 0)
                    {
                        isUnionSearch = true;
                        propUnion.Add(new IDOperativeByCommonID("CDR.Building", "BuildingApplication.Property.PropertyID", ComparisonOperator.Contains, propertyId));
                        smUnion.Add(new IDOperativeByCommonID("CDR.Building", "BuildingApplication.Property.PropertyID", ComparisonOperator.Contains, propertyId));
                    }
                }

                // Assets
                string assetControlMoniker = "";
                // Scans all child delegates for an asset control moniker, skipping the one ending
                // in NULLApplet; if several match, the last one wins, and if none match, FindChild
                // below receives an empty string.
                VisualDelegateCollection childDelegates = applet.GetChildDelegates();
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
                    // Same count check as for the address: assetWhere starts empty, so growth
                    // means the asset applet supplied criteria.
                    int groupCount = assetWhere.Count;
                    result = applet.GetAppletInstance(out childApplet, assetDelegate.AppletID, assetDelegate.Moniker);
                    if (childApplet != null && result.IsSuccess)
                    {
                        // This overload is called without the control-value enumerator, unlike the
                        // union call below.
                        result = childApplet.GetSearchParams("CDR.Building",
                            "BuildingApplication.AssociatedProperties", null, assetWhere, null, false);
                    }
                    if (assetWhere.Count > groupCount)
                    {
                        if (val.CompareTo("Y") == 0)
                        {
                            isUnionSearch = true;
                            result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(),
                                "CDR.Building", "BuildingApplication", null, assetPropertyUnion, null, false);
                            // The asset union criteria are wrapped as one nested entry with AND
                            // and OR concatinators, so they count as one item in smUnion.
                            smUnion.Add(new IDOpNestCollection(assetPropertyUnion, Concatinator.AND, Concatinator.OR));
                        }
                        // The asset criteria enter gatherSite as one nested entry, so gatherSite
                        // holds at most one item each for parcel, property and asset.
                        gatherSite.Add(new IDOpNestCollection(assetWhere, Concatinator.AND, Concatinator.OR));
                    }
                }

                if (isUnionSearch)
                {
                    // Copies the operatives gathered so far, such as the applicant type, into the
                    // union before address and site operatives are appended to whereOperatives
                    // below.
                    foreach (IDOperative tempOp in whereOperatives)
                    {
                        unionOperatives.Add(tempOp);
                    }
                    // Two or more of parcel, property and asset are combined with OR; with one or
                    // none, the first non-empty collection in order address, parcel, property,
                    // asset is used. Example: parcel plus address gives smUnion a count of 1, so
                    // addressSearchUnion is added.
                    if (smUnion.Count > 1)
                    {
                        unionOperatives.Add(new IDOpNestCollection(smUnion, Concatinator.OR, Concatinator.OR));
                    }
                    else if (addressSearchUnion.Count > 0)
                        unionOperatives.Add(addressSearchUnion);
                    else if (parcelUnion.Count > 0)
                        unionOperatives.Add(parcelUnion);
                    else if (propUnion.Count > 0)
                        unionOperatives.Add(propUnion);
                    else if (assetPropertyUnion.Count > 0)
                        unionOperatives.Add(assetPropertyUnion);
                }
                // Address criteria are added on their own, outside the OR grouping of the other
                // site criteria.
                if (addressWhere.Count > 0)
                    whereOperatives.Add(addressWhere);

                // Example: parcel and property both entered give gatherSite a count of 2, so both
                // are joined in one OR nest instead of being added as separate collections.
                if (gatherSite.Count > 1)
                {
                    whereOperatives.Add(new IDOpNestCollection(gatherSite, Concatinator.OR, Concatinator.OR));
                }
                else if (parcelWhere.Count > 0)
                    whereOperatives.Add(parcelWhere);
                else if (propertyWhere.Count > 0)
                    whereOperatives.Add(propertyWhere);
                else if (assetWhere.Count > 0)
                    whereOperatives.Add(assetWhere);
                // Adds the isLinkedLocation filter whenever any parcel, property or asset
                // criterion was found.
                if (gatherSite.Count > 0)
                    whereOperatives.Add(linkedLocation);
            }
            #endregion
        }
    }
}
