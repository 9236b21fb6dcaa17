/*
 * Code-behind for the planning application advanced search control, whose static helper turns
 * applicant-type and site inputs, read through a MainMapApplet, into criteria collections for the
 * caller. Criteria on associated locations go into whereOperatives. When the location type is "Y",
 * the helper also builds matching criteria on the application's own address, parcel, property or
 * asset. It puts these in unionOperatives together with a copy of the earlier where criteria.
 * Address and asset criteria come from child applets found among the applet's children, so the
 * result depends on which of those are present.
 */
namespace Welririx.GIS
{
    using System;
    using Welririx.Core;
    using Welririx.Core.Data;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.CDR.Planning;

    public class AdvancedCriteriaPlanningAppl : System.Web.UI.UserControl
    {
        /// <summary>
        /// Designer fields; ASP.NET binds each one to the markup control whose ID matches the field
        /// name.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox gbJobApplication;
        protected Welririx.UI.Web.Controls.EditBox ebApNumber;
        protected Welririx.UI.Web.Controls.EditBox ebApplType;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.EditBox ebWorkType;
        protected Welririx.UI.Web.Controls.EditBox ebOccupancyType;
        protected Welririx.UI.Web.Controls.GroupBox gbSite;
        protected Welririx.UI.Web.Controls.DropDownBox ddbLocationType;
        protected Welririx.UI.Web.Controls.DropDownItem ddiPrimary;
        protected Welririx.UI.Web.Controls.DropDownItem ddiAssociated;
        protected Welririx.UI.Web.Controls.EditBox ebParcel;
        protected Welririx.UI.Web.Controls.EditBox ebProperty;
        protected Welririx.UI.Web.Controls.AssetControl assetControl;
        protected Welririx.UI.Web.Controls.GroupBox grpAddress;
        protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
        protected Welririx.UI.Web.Controls.GroupBox gbAppEmp;
        protected Welririx.UI.Web.Controls.DropDownBox ddbApplicantType;
        protected Welririx.UI.Web.Controls.DropDownItem ddiNone;
        protected Welririx.UI.Web.Controls.DropDownItem ddiPropertyOwner;
        protected Welririx.UI.Web.Controls.DropDownItem ddiContractor;
        protected Welririx.UI.Web.Controls.DropDownItem ddiOtherContact;
        protected Welririx.UI.Web.Controls.EditBox ebCapacityType;
        protected Welririx.UI.Web.Controls.EditBox ebLastName;
        protected Welririx.UI.Web.Controls.EditBox ebFirstName;
        protected Welririx.UI.Web.Controls.EditBox ebEmployee;
        protected Welririx.UI.Web.Controls.CheckBox cbPrimaryOnly;
        protected Welririx.UI.Web.Controls.CheckBox cbAdvancedSearchOpenRecordCheck;
        protected Welririx.UI.Web.Controls.GroupBox gbRelatedRecords;
        protected Welririx.UI.Web.Controls.EditBox ebGroupName;
        protected Welririx.UI.Web.Controls.GroupBox gbMilestoneStatus;
        protected Welririx.UI.Web.Controls.EditBox ebMilestsone;
        protected Welririx.UI.Web.Controls.EditBox ebApplStatus;
        protected Welririx.UI.Web.Controls.SearchRange srProcessedDate;
        protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromProcessedDate;
        protected Welririx.UI.Web.Controls.EditBox _ctl0_srToProcessedDate;
        protected Welririx.UI.Web.Controls.SearchRange srApprovedDate;
        protected Welririx.UI.Web.Controls.SearchRange srFinalizedDate;
        protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromFinalizedDate;
        protected Welririx.UI.Web.Controls.EditBox _ctl0_srToFinalizedDate;
        protected Welririx.UI.Web.Controls.SearchRange srExpireDate;
        protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromExpireDate;
        protected Welririx.UI.Web.Controls.EditBox _ctl0_srToExpireDate;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        #region Web Form Designer generated code
        /// <summary>
        /// Load is wired to Page_Load before base.OnInit raises Init, so the handler is registered
        /// before Load fires.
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

        /// <summary>
        /// Only appends: nothing is removed, and neither ref parameter is reassigned, so callers
        /// keep their own collection instances. whereOperatives should already hold the caller's
        /// base criteria, because the union branch copies whatever it contains at that point.
        /// </summary>
        public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives, ref DBOperativeCollection unionOperatives)
        {
            string controlValue;
            Result r = Result.Success;

            // Applicant Type
            object oControlValue = applet.GetControlValContaining("ddbApplicantType");
            // Enum.Parse is case-sensitive here. It throws ArgumentException unless the dropdown
            // value is a member name or numeric value of PlanningApplicantType.
            if (oControlValue != null)
            {
                controlValue = oControlValue.ToString();
                PlanningApplicantType applicantType = (PlanningApplicantType)Enum.Parse(typeof(PlanningApplicantType), controlValue);
                // Only these three types add an ApplicantType filter; any other parsed value adds
                // none.
                if (applicantType == PlanningApplicantType.Contractor)
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Applicants.ApplicantType", ComparisonOperator.Equals, PlanningApplicantType.Contractor));
                }
                else if (applicantType == PlanningApplicantType.PropertyOwner)
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Applicants.ApplicantType", ComparisonOperator.Equals, PlanningApplicantType.PropertyOwner));
                }
                else if (applicantType == PlanningApplicantType.OtherContact)
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Applicants.ApplicantType", ComparisonOperator.Equals, PlanningApplicantType.OtherContact));
                }
            }

            // Site: For primary part
            oControlValue = applet.GetControlValContaining("ddbLocationType");		// Primary/Associated Location
            if (oControlValue != null)
            {
                // The raw value serves twice below: "Y" turns on the primary-location union
                // criteria, and the value itself is compared with isLinkedLocation.
                controlValue = oControlValue.ToString();

                // For 'OR' case - the value the OR should be for 
				// at least one of the Associated Locations but not the Primary Location
                // so need to put them apart and need to union a bunch of them at last

                bool bUnion = false;
                // Parcel, property and asset criteria on the AssociatedProperties path, gathered
                // so that two or more can be ANDed as one nested item.
                DBOperativeCollection operatives = new DBOperativeCollection();									// For And cases
                // The same criteria rewritten on the application's own parcel, property and asset
                // paths, filled only when the value is "Y".
                DBOperativeCollection andOperatives = new DBOperativeCollection();									// For And cases
                DBOperativeCollection otherPartsAndOperatives = new DBOperativeCollection();						// For And cases
                // Single-source holders, used when exactly one kind of site value produced a
                // criterion, so it is added without nesting.
                DBOperativeCollection parcelOperatives = new DBOperativeCollection();
                DBOperativeCollection propertyOperatives = new DBOperativeCollection();
                // Filled unconditionally, but added to whereOperatives only when operatives is
                // non-empty.
                DBOperativeCollection linkedLocationOperatives = new DBOperativeCollection();									// For Or cases
                DBOperativeCollection otherPartsOrOperatives = new DBOperativeCollection();							// For Or case
                // The per-source primary-path collections let a single source be sent to
                // unionOperatives on its own.
                DBOperativeCollection andLocationAssoOperatives = new DBOperativeCollection();					// For And cases with the value 'Yes' only depending on 'Associated PRIMARY Address', 
                DBOperativeCollection andParcelAssoOperatives = new DBOperativeCollection();						// For And cases with the value 'Yes' only depending on 'Associated PRIMARY Parcel', 
                DBOperativeCollection andPropertyAssoOperatives = new DBOperativeCollection();					// For And cases with the value 'Yes' only depending on 'Associated PRIMARY Property', 
                DBOperativeCollection andAssetAssoOperatives = new DBOperativeCollection();						// For And cases with the value 'Yes' only depending on 'Associated PRIMARY Asset', 


                // The 'Location type - Primary or Associated'
                linkedLocationOperatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equals, controlValue));


                // Checking address..
                int nCurSize;
                // Address criteria are built only if the applet has an address search child.
                VisualDelegate addressSearchDelegate = applet.FindChild("Welririx.Property.AddressSearchApplet");
                VisualApplet childApplet = null;

                if (addressSearchDelegate != null)
                {
                    // Comparing counts afterwards shows whether the child applet added any
                    // criteria.
                    nCurSize = otherPartsOrOperatives.Count;
                    r = applet.GetAppletInstance(out childApplet, addressSearchDelegate.AppletID, addressSearchDelegate.Moniker);
                    // The search call runs only when an instance exists and GetAppletInstance
                    // succeeded. Otherwise the count is unchanged and the block below is skipped.
                    if ((childApplet != null) && (r.IsSuccess))
                    {
                        r = childApplet.GetSearchParams(
                            applet.VContext.ControlValues.GetEnumerator(),
                            "CDR.Planning",
                            "PlanningApplication.AssociatedProperties.Address",
                            null,
                            otherPartsOrOperatives,
                            null,
                            false);
                    }

                    if (otherPartsOrOperatives.Count > nCurSize)		// The case of the result returned from the child applet
                    {
                        // A count increase means childApplet was non-null, so this second call
                        // runs on a live instance. With "Y", the same address inputs are applied
                        // to PlanningApplication.Address, the application's own address.
                        if (controlValue.CompareTo("Y") == 0)
                        {
                            bUnion = true;

                            r = childApplet.GetSearchParams(
                                applet.VContext.ControlValues.GetEnumerator(),
                                "CDR.Planning",
                                "PlanningApplication.Address",
                                null,
                                andLocationAssoOperatives,
                                null,
                                false);

                        }
                    }
                }


                // From the 'Site'/'Planning ApplicationParcel Tab'

                //	 	Parcel ...
                string siteId = (string)applet.GetControlValContaining("ebParcel");
                // The cast throws InvalidCastException if the value is not a string. A null or
                // empty value skips the parcel.
                if (siteId != null && siteId.Length > 0)
                {
                    // The same ParcelID criterion goes into both collections, so the later counts
                    // decide whether it is added alone or inside the nest.
                    parcelOperatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.CaseInsensitiveMatches, siteId));
                    operatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.CaseInsensitiveMatches, siteId));
                    // With "Y", the criterion is repeated on PlanningApplication.Parcel.ParcelID
                    // for the union branch.
                    if (controlValue.CompareTo("Y") == 0)
                    {
                        bUnion = true;
                        andParcelAssoOperatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Parcel.ParcelID", ComparisonOperator.CaseInsensitiveMatches, siteId));
                        andOperatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Parcel.ParcelID", ComparisonOperator.CaseInsensitiveMatches, siteId));
                    }
                }


                //			Property ...
                siteId = (string)applet.GetControlValContaining("ebProperty");
                // Same pattern as the parcel, for PropertyID.
                if (siteId != null && siteId.Length > 0)
                {
                    propertyOperatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.Property.PropertyID", ComparisonOperator.CaseInsensitiveMatches, siteId));
                    operatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.Property.PropertyID", ComparisonOperator.CaseInsensitiveMatches, siteId));
                    if (controlValue.CompareTo("Y") == 0)
                    {
                        bUnion = true;
                        andPropertyAssoOperatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Property.PropertyID", ComparisonOperator.CaseInsensitiveMatches, siteId));
                        andOperatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Property.PropertyID", ComparisonOperator.CaseInsensitiveMatches, siteId));
                    }
                }


                //	Asset control
                string assetControlMoniker = "";
                // The loop does not stop at the first match, so if several asset control monikers
                // qualify, the last one wins. The NULLApplet moniker is excluded. With no match,
                // the moniker stays empty, and what FindChild returns for it decides the next
                // step.
                VisualDelegateCollection aChildren = applet.GetChildDelegates();
                foreach (VisualDelegate childDelegate in aChildren)
                {
                    if (childDelegate.Moniker.IndexOf("Welririx.AssetManagement.AssetControl_") > -1 &&
                        childDelegate.Moniker != "Welririx.AssetManagement.AssetControl_NULLApplet")
                    {
                        assetControlMoniker = childDelegate.Moniker;
                    }
                }

                VisualDelegate assetDelegate = applet.FindChild(assetControlMoniker);
                childApplet = null;

                if (assetDelegate != null)
                {
                    nCurSize = otherPartsAndOperatives.Count;
                    r = applet.GetAppletInstance(out childApplet, assetDelegate.AppletID, assetDelegate.Moniker);
                    if ((childApplet != null) && (r.IsSuccess))
                    {
                        // This overload takes no control-value enumerator and targets
                        // PlanningApplication.AssociatedProperties; the "Y" call below passes the
                        // enumerator and targets PlanningApplication.
                        r = childApplet.GetSearchParams(
                            "CDR.Planning",
                            "PlanningApplication.AssociatedProperties",
                            null,
                            otherPartsAndOperatives,
                            null,
                            false);
                    }

                    if (otherPartsAndOperatives.Count > nCurSize)
                    {
                        if (controlValue.CompareTo("Y") == 0)
                        {
                            bUnion = true;
                            r = childApplet.GetSearchParams(
                                applet.VContext.ControlValues.GetEnumerator(),
                                "CDR.Planning",
                                "PlanningApplication",
                                null,
                                andAssetAssoOperatives,
                                null,
                                false);

                            // The asset criteria are wrapped as one nested item, so they combine
                            // with the parcel and property criteria as a unit.
                            andOperatives.Add(new IDOpNestCollection(andAssetAssoOperatives, Concatinator.Or, Concatinator.And));
                        }

                        operatives.Add(new IDOpNestCollection(otherPartsAndOperatives, Concatinator.Or, Concatinator.And));
                    }
                }


                // bUnion is set only when the value is "Y" and address, parcel, property or asset
                // produced at least one criterion.
                if (bUnion)
                {
                    // Copies the where criteria as they stand before the site criteria are added
                    // below. The union set gets the caller's and applicant-type filters but none
                    // of the AssociatedProperties filters.
                    foreach (IDOperative idOp in whereOperatives)
                    {
                        unionOperatives.Add(idOp);
                    }

                    // Two or more primary-path criteria are ANDed in one nest. Otherwise the first
                    // non-empty source is used, checked in the order address, parcel, property,
                    // asset. Example: parcel and property entered with "Y" give two items and one
                    // nest; parcel alone gives one item, so andParcelAssoOperatives is added
                    // directly.
                    if (andOperatives.Count > 1)
                    {
                        unionOperatives.Add(new IDOpNestCollection(andOperatives, Concatinator.And, Concatinator.And));
                    }
                    else if (andLocationAssoOperatives.Count > 0)
                    {
                        unionOperatives.Add(andLocationAssoOperatives);
                    }
                    else if (andParcelAssoOperatives.Count > 0)
                    {
                        unionOperatives.Add(andParcelAssoOperatives);
                    }
                    else if (andPropertyAssoOperatives.Count > 0)
                    {
                        unionOperatives.Add(andPropertyAssoOperatives);
                    }
                    else if (andAssetAssoOperatives.Count > 0)
                    {
                        unionOperatives.Add(andAssetAssoOperatives);
                    }
                }

                // Address criteria are added whatever the location type is.
                if (otherPartsOrOperatives.Count > 0)
                {
                    whereOperatives.Add(otherPartsOrOperatives);
                }

                // Same choice as on the union side. Example: parcel and asset entered give
                // operatives two items and one nest; only property entered gives one item, so
                // propertyOperatives is added flat.
                if (operatives.Count > 1)
                {
                    whereOperatives.Add(new IDOpNestCollection(operatives, Concatinator.And, Concatinator.And));
                }
                else if (parcelOperatives.Count > 0)
                {
                    whereOperatives.Add(parcelOperatives);
                }
                else if (propertyOperatives.Count > 0)
                {
                    whereOperatives.Add(propertyOperatives);
                }
                else if (otherPartsAndOperatives.Count > 0)
                {
                    whereOperatives.Add(otherPartsAndOperatives);
                }

                // The isLinkedLocation filter is added only when parcel, property or asset
                // criteria exist; address criteria alone do not add it.
                if (operatives.Count > 0)
                {
                    whereOperatives.Add(linkedLocationOperatives);
                }
            }
        }
    }
}
