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
    /// <summary>
    /// Web Forms search panel whose static helper turns the chosen contact type, location type,
    /// parcel, property and asset filters into query conditions.
    /// </summary>
    public class AdvancedCriteriaCaseAppl : System.Web.UI.UserControl
    {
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

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected override void OnInit(EventArgs e)
        {
            // Runs before base.OnInit so the Load handler is attached before the Load event fires.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            Load += new EventHandler(Page_Load);
        }

        /// <summary>
        /// Appends to both collections and never clears them; unionOperatives receives conditions
        /// only when the location type is "Y" and at least one location filter produced a union
        /// condition.
        /// </summary>
        public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives, ref DBOperativeCollection unionOperatives)
        {
            string strVal = null;
            Result result = Result.Success;
            object objContactType = applet.GetControlValContaining("ddbContactType");
            if (objContactType != null)
            {
                strVal = objContactType.ToString();
                // Enum.Parse throws ArgumentException when the value is not a CaseContactType
                // name; a parsed value other than Applicant, Employee or None adds no condition.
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
            object objWorkTaskType = applet.GetControlValContaining("ddbLocationType");
            if (objWorkTaskType != null)
            {
                strVal = objWorkTaskType.ToString();
                // Becomes true only inside a "Y" branch, so any other location type leaves
                // unionOperatives untouched.
                bool bUseUnion = false;
                DBOperativeCollection wherePropOps = new DBOperativeCollection();
                DBOperativeCollection unionPropOps = new DBOperativeCollection();
                DBOperativeCollection unionParcelOps = new DBOperativeCollection();
                DBOperativeCollection unionAddrOps = new DBOperativeCollection();
                DBOperativeCollection wherePropPropIdOp = new DBOperativeCollection();
                DBOperativeCollection whereParcelParcelIdOps = new DBOperativeCollection();
                DBOperativeCollection whereAddrOps = new DBOperativeCollection();
                DBOperativeCollection whereAssetOps = new DBOperativeCollection();
                DBOperativeCollection unionPropParcelIdOp = new DBOperativeCollection();
                DBOperativeCollection unionPropPropIdOp = new DBOperativeCollection();
                DBOperativeCollection isLinkedLocationOps = new DBOperativeCollection();

                VisualDelegate searchAppletDel = ((VisualApplet)applet).FindChild("Welririx.Property.AddressSearchApplet");
                VisualApplet addressSearchApplet = null;

                // which address is primary/associated.
                isLinkedLocationOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.AssociatedProperties.isLinkedLocation", ComparisonOperator.EqualTo, strVal));

                int iWhereCountAddr = 0;
                if (searchAppletDel != null)
                {
                    //grab the old where count
                    iWhereCountAddr = whereAddrOps.Count;
                    result = applet.GetAppletInstance(out addressSearchApplet, searchAppletDel.AppletID, searchAppletDel.Moniker);
                    if ((addressSearchApplet != null) && result.IsSuccess)
                    {
                        result = addressSearchApplet.GetSearchParams(((VisualApplet)applet).VContext.ControlValues.GetEnumerator(), "CDR.CodeEnforcement", "Case.AssociatedProperties.Address", null, whereAddrOps, null, false);
                    }
                    if (whereAddrOps.Count > iWhereCountAddr)
                    {
                        if (strVal.CompareTo("Y") == 0)
                        {
                            bUseUnion = true;
                            result = addressSearchApplet.GetSearchParams(((VisualApplet)applet).VContext.ControlValues.GetEnumerator(), "CDR.CodeEnforcement", "Case.Address", null, unionAddrOps, null, false);
                        }
                    }
                }
//Address Search ends here.
//Gather against the primary parcel/property.
                string parcelID = (string)applet.GetControlValContaining("ebParcel");

                // A null or empty parcel adds nothing; Contains gives a partial match, so "12"
                // also finds "A123".
                if (parcelID != null && parcelID.Length > 0)
                {
                    whereParcelParcelIdOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.Contains, parcelID));
                    // The same parcel condition goes into two lists: whereParcelParcelIdOps is
                    // used when it is the only location filter, wherePropOps when several are
                    // combined.
                    wherePropOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.Contains, parcelID));
                    // search against the primary always stored in case.property.
                    if (strVal.CompareTo("Y") == 0)
                    {
                        bUseUnion = true;
                        // The union side searches the case's own Parcel, where the primary is
                        // stored, rather than AssociatedProperties.
                        unionPropParcelIdOp.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.Parcel.ParcelID", ComparisonOperator.Contains, parcelID));
                        unionParcelOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.Parcel.ParcelID", ComparisonOperator.Contains, parcelID));
                    }
                }

                string propertyID = (string)applet.GetControlValContaining("ebProperty");

                if (propertyID != null && propertyID.Length > 0)
                {
                    wherePropPropIdOp.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.AssociatedProperties.Property.PropertyID", ComparisonOperator.Contains, propertyID));
                    wherePropOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.AssociatedProperties.Property.PropertyID", ComparisonOperator.Contains, propertyID));

                    // search against the primary always stored in case.property.
                    if (strVal.CompareTo("Y") == 0)
                    {
                        bUseUnion = true;
                        unionPropPropIdOp.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.Property.PropertyID", ComparisonOperator.Contains, propertyID));
                        unionParcelOps.Add(new IDOperativeByCommonID("CDR.CodeEnforcement", "Case.Property.PropertyID", ComparisonOperator.Contains, propertyID));
                    }
                }

                string assetDelMoniker = "";
                VisualDelegateCollection relatedDelegates = applet.GetChildDelegates();
                // When several asset delegates match, the last one in the collection wins; the
                // NULLApplet moniker never counts as a match.
                foreach (VisualDelegate relatedDelegate in relatedDelegates)
                {
                    if (relatedDelegate.Moniker.IndexOf("Welririx.AssetManagement.AssetControl_") > -1 && relatedDelegate.Moniker != "Welririx.AssetManagement.AssetControl_NULLApplet")
                    {
                        assetDelMoniker = relatedDelegate.Moniker;
                    }
                }
                VisualDelegate assetDel = ((VisualApplet)applet).FindChild(assetDelMoniker);
                addressSearchApplet = null;
                if (assetDel != null)
                {
                    // This count is taken before the asset applet adds anything, so a larger count
                    // afterwards shows that asset filters were entered.
                    int whereCountAsset = whereAssetOps.Count;

                    result = applet.GetAppletInstance(out addressSearchApplet, assetDel.AppletID, assetDel.Moniker);
                    if (addressSearchApplet != null && result.IsSuccess)
                    {
                        result = addressSearchApplet.GetSearchParams("CDR.CodeEnforcement", "Case.AssociatedProperties", null, whereAssetOps, null, false);
                    }
                    if (whereAssetOps.Count > whereCountAsset)
                    {
                        if (strVal.CompareTo("Y") == 0)
                        {
                            bUseUnion = true;
                            result = addressSearchApplet.GetSearchParams(((VisualApplet)applet).VContext.ControlValues.GetEnumerator(), "CDR.CodeEnforcement", "Case", null, unionPropOps, null, false);
                            // The asset union conditions are nested as one group so they join the
                            // parcel/property union conditions as a single item.
                            unionParcelOps.Add(new IDOpNestCollection(unionPropOps, Concatinator.And, Concatinator.Or));
                        }
                        wherePropOps.Add(new IDOpNestCollection(whereAssetOps, Concatinator.And, Concatinator.Or));
                    }
                }
                if (bUseUnion)
                {
                    // Copies the conditions collected so far, such as contact type, so the union
                    // query repeats them. This has to run before the location conditions below are
                    // added to whereOperatives, or the union would also pick up the
                    // associated-location conditions.
                    foreach (IDOperative whereOperative in whereOperatives)
                    {
                        unionOperatives.Add(whereOperative);
                    }
                    //SPR 983:Complex search with 'linked' and non-linked properties returns erroneous results when doing linked only search.
                    if (unionParcelOps.Count > 1)
                    {
                        unionOperatives.Add(new IDOpNestCollection(unionParcelOps, Concatinator.Or, Concatinator.Or));
                    }
                    else if (unionAddrOps.Count > 0)
                    {
                        unionOperatives.Add(unionAddrOps);
                    }
                    else if (unionPropParcelIdOp.Count > 0)
                    {
                        unionOperatives.Add(unionPropParcelIdOp);
                    }
                    else if (unionPropPropIdOp.Count > 0)
                    {
                        unionOperatives.Add(unionPropPropIdOp);
                    }
                    else if (unionPropOps.Count > 0)
                    {
                        unionOperatives.Add(unionPropOps);
                    }
                }
                if (whereAddrOps.Count > 0)
                {
                    whereOperatives.Add(whereAddrOps);
                }

                // The where side follows the same rule. Parcel plus property gives wherePropOps
                // two items, which are ORed in one nest; a single filter falls through to its own
                // list.
                if (wherePropOps.Count > 1)
                {
                    whereOperatives.Add(new IDOpNestCollection(wherePropOps, Concatinator.Or, Concatinator.Or));
                }
                else if (whereParcelParcelIdOps.Count > 0)
                {
                    whereOperatives.Add(whereParcelParcelIdOps);
                }
                else if (wherePropPropIdOp.Count > 0)
                {
                    whereOperatives.Add(wherePropPropIdOp);
                }
                else if (whereAssetOps.Count > 0)
                {
                    whereOperatives.Add(whereAssetOps);
                }
                // The linked-location condition is added only when a parcel, property or asset
                // filter was entered, so a location type with no location filter does not restrict
                // the results.
                if (wherePropOps.Count > 0)
                {
                    whereOperatives.Add(isLinkedLocationOps);
                }
            }
        }
    }
}
