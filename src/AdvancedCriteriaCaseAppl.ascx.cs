/*
 * Code-behind for a user control that holds advanced case search fields, plus a static routine
 * that turns the values of those fields, read back through a map applet, into database search
 * conditions. GatherMiscSearchCriteria appends a contact-type filter and location filters
 * (address, parcel, property, asset) to the caller's where collection. When the location type
 * value is "Y" and a location filter is set, it also fills the caller's union collection with the
 * same earlier conditions, matched against the case's own address, parcel, property or asset
 * fields. Both collections are only appended to in place and never cleared.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.CDR;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Rendering;
using Welririx.Legacy.Remoting;
using Welririx.CDR.CodeEnforcement;

namespace Welririx.GIS
{
    public class AdvancedCriteriaCaseAppl : System.Web.UI.UserControl
    {
        /// <summary>
        /// Server controls matched to the markup by field name; this class never reads them
        /// directly, because GatherMiscSearchCriteria looks values up through the applet using
        /// names that match some of these fields.
        /// </summary>
        protected GroupBox gbCodeEnforcement;
        protected GroupBox gbJobApplication;
        protected EditBox ebCase;
        protected EditBox EBCaseType;
        protected EditBox EBAPName;
        protected EditBox EBCaseGroup;
        protected EditBox EBPriority;
        protected EditBox EBSource;
        protected EditBox EBResolutionCode;
        protected GroupBox grpAddress;
        protected UserControlContainer CaseApplAddrCtrlContainer;
        protected GroupBox gbSite;
        protected DropDownBox ddbLocationType;
        protected DropDownItem ddiPrimary;
        protected DropDownItem ddiAssociated;
        protected EditBox ebParcel;
        protected EditBox ebProperty;
        protected AssetControl assetControl;
        protected GroupBox gbAppEmp;
        protected DropDownBox ddbContactType;
        protected EditBox ebCapacityType;
        protected EditBox ebLastName;
        protected EditBox ebFirstName;
        protected EditBox ebEmployee;
        protected Welririx.UI.Web.Controls.CheckBox cbPrimaryOnly;
        protected GroupBox gbMilestoneStatus;
        protected EditBox ebMilestsone;
        protected EditBox ebCaseStatus;
        protected SearchRange srProcessedDate;
        protected EditBox _ctl0_srFromProcessedDate;
        protected EditBox _ctl0_srToProcessedDate;
        protected SearchRange srResolvedDate;
        protected EditBox _ctl0_ResolvedFromRangeBox;
        protected EditBox _ctl0_ResolvedToRangeBox;
        protected SearchRange srExpireDate;
        protected EditBox _ctl0_srFromExpireDate;
        protected EditBox _ctl0_srToExpireDate;
        protected GroupBox gbRelatedRecords;
        protected EditBox ebGroupName;
        protected EditBox ebSerivceRequest;

        /// <summary>
        /// Empty handler that InitializeComponent attaches to Load, so any code placed here runs on
        /// each load of the control.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected override void OnInit(EventArgs e)
        {
            // Load is wired before base.OnInit raises Init; Load fires later in the page
            // lifecycle, so the handler is already attached when it is needed.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            Load += new EventHandler(Page_Load);
        }

        /// <summary>
        /// Both collections must be non-null. whereOperatives is always used, and unionOperatives
        /// is used once the location type is "Y" and an address, parcel, property or asset filter
        /// produced conditions.
        /// </summary>
        public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives, ref DBOperativeCollection unionOperatives)
        {
            // strVal first holds the contact type, then is reused for the location type, which
            // every later "Y" test reads.
            string strVal = null;
            Result result = Result.Success;
            object objContactType = applet.GetControlValContaining("ddbContactType");
            if (objContactType != null)
            {
                strVal = objContactType.ToString();
                // Enum.Parse throws when the value is not a CaseContactType name or number. Only
                // Applicant, Employee and None add a filter, so any other member leaves
                // whereOperatives unchanged.
                CaseContactType caseContactType = (CaseContactType)Enum.Parse(typeof(CaseContactType), strVal);
                if (caseContactType == CaseContactType.Applicant)
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CDR.CodeEnforcement",
                    "Case.CaseContacts.ContactType",
                    ComparisonOperator.EqualTo,
                    (CaseContactType.Applicant)));
                }
                else if (caseContactType == CaseContactType.Employee)
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CDR.CodeEnforcement",
                    "Case.CaseContacts.ContactType",
                    ComparisonOperator.EqualTo,
                    (CaseContactType.Employee)));
                }
                else if (caseContactType == CaseContactType.None)
                {
                    whereOperatives.Add(new IDOperativeByCommonID("CDR.CodeEnforcement",
                    "Case.CaseContacts.ContactType",
                    ComparisonOperator.EqualTo,
                    (CaseContactType.None)));
                }
            }
            // The location type value has two roles: it is compared with isLinkedLocation, and "Y"
            // switches on the union query against the case's primary location fields.
            object objLocationType = applet.GetControlValContaining("ddbLocationType");
            if (objLocationType != null)
            {
                strVal = objLocationType.ToString();
                bool bUseUnion = false;
                // Each source gets a where list against AssociatedProperties and a union list
                // against the case's own fields. The Location lists collect parcel, property and
                // nested asset items so that several can be combined later; address conditions
                // never enter them.
                DBOperativeCollection whereLocationOps = new DBOperativeCollection();
                DBOperativeCollection unionAssetOps = new DBOperativeCollection();
                DBOperativeCollection unionLocationOps = new DBOperativeCollection();
                DBOperativeCollection unionAddrOps = new DBOperativeCollection();
                DBOperativeCollection wherePropertyIdOps = new DBOperativeCollection();
                DBOperativeCollection whereParcelIdOps = new DBOperativeCollection();
                DBOperativeCollection whereAddrOps = new DBOperativeCollection();
                DBOperativeCollection whereAssetOps = new DBOperativeCollection();
                DBOperativeCollection unionParcelIdOps = new DBOperativeCollection();
                DBOperativeCollection unionPropertyIdOps = new DBOperativeCollection();
                DBOperativeCollection isLinkedLocationOps = new DBOperativeCollection();

                VisualDelegate searchAppletDel = applet.FindChild("Welririx.Property.AddressSearchApplet");
                VisualApplet childApplet = null;

                // which address is primary/associated.
                isLinkedLocationOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.AssociatedProperties.isLinkedLocation", ComparisonOperator.EqualTo, strVal));

                int iWhereCountAddr = 0;
                if (searchAppletDel != null)
                {
                    //grab the old where count
                    iWhereCountAddr = whereAddrOps.Count;
                    // The address search applet turns the current control values into conditions
                    // on Case.AssociatedProperties.Address.
                    result = applet.GetAppletInstance(out childApplet, searchAppletDel.AppletID, searchAppletDel.Moniker);
                    if ((childApplet != null) && result.IsSuccess)
                    {
                        result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(), "CDR.CodeEnforcement", "Case.AssociatedProperties.Address", null, whereAddrOps, null, false);
                    }
                    // whereAddrOps was just created, so iWhereCountAddr is 0 and this only checks
                    // whether the address applet added anything. When it did not, childApplet is
                    // not used again, so a null childApplet never reaches the "Y" branch.
                    if (whereAddrOps.Count > iWhereCountAddr)
                    {
                        if (strVal.CompareTo("Y") == 0)
                        {
                            bUseUnion = true;
                            // The same control values are requested a second time, now against
                            // Case.Address.
                            result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(), "CDR.CodeEnforcement", "Case.Address", null, unionAddrOps, null, false);
                        }
                    }
                }
//Address Search ends here.
//Gather against the primary parcel/property.
                string parcelID = (string)applet.GetControlValContaining("ebParcel");

                // The cast expects the control value to be a string; a null or empty parcel adds
                // no condition.
                if (parcelID != null && parcelID.Length > 0)
                {
                    whereParcelIdOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.Contains, parcelID));
                    // The same parcel condition goes into two lists: whereParcelIdOps is
                    // used when it is the only location filter, whereLocationOps when several are
                    // combined.
                    whereLocationOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.Contains, parcelID));
                    // search against the primary always stored in case.property.
                    if (strVal.CompareTo("Y") == 0)
                    {
                        bUseUnion = true;
                        // As on the where side, the parcel goes into its own union list and into
                        // unionLocationOps, so it can be used alone or combined.
                        unionParcelIdOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.Parcel.ParcelID", ComparisonOperator.Contains, parcelID));
                        unionLocationOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.Parcel.ParcelID", ComparisonOperator.Contains, parcelID));
                    }
                }

                string propertyID = (string)applet.GetControlValContaining("ebProperty");

                // Same handling as the parcel: the property condition is Contains-based and is
                // skipped when null or empty.
                if (propertyID != null && propertyID.Length > 0)
                {
                    wherePropertyIdOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.AssociatedProperties.Property.PropertyID", ComparisonOperator.Contains, propertyID));
                    whereLocationOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.AssociatedProperties.Property.PropertyID", ComparisonOperator.Contains, propertyID));

                    // search against the primary always stored in case.property.
                    if (strVal.CompareTo("Y") == 0)
                    {
                        bUseUnion = true;
                        unionPropertyIdOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.Property.PropertyID", ComparisonOperator.Contains, propertyID));
                        unionLocationOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.Property.PropertyID", ComparisonOperator.Contains, propertyID));
                    }
                }

                string assetDelMoniker = "";
                VisualDelegateCollection relatedDelegates = applet.GetChildDelegates();
                // If several child delegates carry the asset control prefix, the last one in the
                // collection wins; the NULLApplet moniker is excluded.
                foreach (VisualDelegate relatedDelegate in relatedDelegates)
                {
                    if (relatedDelegate.Moniker.IndexOf("Welririx.AssetManagement.AssetControl_") > -1 && relatedDelegate.Moniker != "Welririx.AssetManagement.AssetControl_NULLApplet")
                    {
                        assetDelMoniker = relatedDelegate.Moniker;
                    }
                }
                VisualDelegate assetDel = applet.FindChild(assetDelMoniker);
                childApplet = null;
                if (assetDel != null)
                {
                    int whereCountAsset = whereAssetOps.Count;

                    result = applet.GetAppletInstance(out childApplet, assetDel.AppletID, assetDel.Moniker);
                    if (childApplet != null && result.IsSuccess)
                    {
                        // Where-side asset criteria are requested against
                        // Case.AssociatedProperties and without the control values enumerator,
                        // unlike the union request below.
                        result = childApplet.GetSearchParams("CDR.CodeEnforcement", "Case.AssociatedProperties", null, whereAssetOps, null, false);
                    }
                    if (whereAssetOps.Count > whereCountAsset)
                    {
                        if (strVal.CompareTo("Y") == 0)
                        {
                            bUseUnion = true;
                            result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(), "CDR.CodeEnforcement", "Case", null, unionAssetOps, null, false);
                            unionLocationOps.Add(new IDOpNestCollection(unionAssetOps, Concatinator.And, Concatinator.Or));
                        }
                        // The asset conditions are wrapped as one nested item, here and on the
                        // union side, so they count as a single entry in the location list however
                        // many there are.
                        whereLocationOps.Add(new IDOpNestCollection(whereAssetOps, Concatinator.And, Concatinator.Or));
                    }
                }
                if (bUseUnion)
                {
                    // Copies whatever whereOperatives holds at this point, the caller's conditions
                    // plus the contact-type filter, before any location condition is appended
                    // below, so the union query carries the same non-location filters.
                    foreach (IDOperative whereOperative in whereOperatives)
                    {
                        unionOperatives.Add(whereOperative);
                    }
                    //SPR 983:Complex search with 'linked' and non-linked properties returns erroneous results when doing linked only search.
                    if (unionLocationOps.Count > 1)
                    {
                        // Example: parcel and property both set with "Y" give unionLocationOps two
                        // entries, added as one nest over Case.Parcel.ParcelID and
                        // Case.Property.PropertyID.
                        unionOperatives.Add(new IDOpNestCollection(unionLocationOps, Concatinator.Or, Concatinator.Or));
                    }
                    else if (unionAddrOps.Count > 0)
                    {
                        // With one or no entry in unionLocationOps, only the first non-empty list
                        // in the order address, parcel, property, asset is added. unionAddrOps
                        // never enters unionLocationOps, so this chain is its only route; with
                        // address plus parcel, this branch is taken and the parcel list is not
                        // added.
                        unionOperatives.Add(unionAddrOps);
                    }
                    else if (unionParcelIdOps.Count > 0)
                    {
                        unionOperatives.Add(unionParcelIdOps);
                    }
                    else if (unionPropertyIdOps.Count > 0)
                    {
                        unionOperatives.Add(unionPropertyIdOps);
                    }
                    else if (unionAssetOps.Count > 0)
                    {
                        unionOperatives.Add(unionAssetOps);
                    }
                }
                if (whereAddrOps.Count > 0)
                {
                    // Address conditions are added as their own item, apart from the location nest
                    // built below.
                    whereOperatives.Add(whereAddrOps);
                }

                // The where side follows the same rule. Parcel plus property gives whereLocationOps
                // two items, which are ORed in one nest; a single filter falls through to its own
                // list.
                if (whereLocationOps.Count > 1)
                {
                    whereOperatives.Add(new IDOpNestCollection(whereLocationOps, Concatinator.Or, Concatinator.Or));
                }
                else if (whereParcelIdOps.Count > 0)
                {
                    // Reached only when whereLocationOps has a single entry; that entry is the
                    // parcel, property or asset item, and the matching single list is added in its
                    // place.
                    whereOperatives.Add(whereParcelIdOps);
                }
                else if (wherePropertyIdOps.Count > 0)
                {
                    whereOperatives.Add(wherePropertyIdOps);
                }
                else if (whereAssetOps.Count > 0)
                {
                    whereOperatives.Add(whereAssetOps);
                }
                if (whereLocationOps.Count > 0)
                {
                    // The isLinkedLocation comparison is added only when a parcel, property or
                    // asset filter exists. An address-only search has an empty whereLocationOps
                    // and so gets no such filter.
                    whereOperatives.Add(isLinkedLocationOps);
                }
            }
        }
    }
}
