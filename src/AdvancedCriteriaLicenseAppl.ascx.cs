/*
 * Declares the controls of a license application search panel and provides a static routine that
 * turns the applet's entered values into query conditions on CDR.BusinessLicense.
 * GatherMiscSearchCriteria first turns the applicant type and endorsement values into equality
 * conditions on whereOperatives. When a location type is sent, it then asks the hosted address
 * search applet and asset control applet for their own conditions, adds parcel and property Like
 * matches, and merges them into whereOperatives. If a linked location of "Y" was chosen and a
 * child applet added conditions, the where conditions gathered so far are copied into
 * unionOperatives along with one alternative location set.
 */
using System;
using System.Web.UI;
using Welririx.CDR.BusinessLicense;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.GIS
{

	/// <summary>
	///		Summary description for AdvancedCriteriaLicenseAppl.
	/// </summary>
	public class AdvancedCriteriaLicenseAppl : System.Web.UI.UserControl
	{
		#region Controls
		/// <summary>
		/// Object declarations for controls contained in AdvancedCriteriaLicenseAppl.ascx.
		/// Changes to the declaration and/or access modifiers of these objects 
		/// should be mirrored in the code-behind class to reflect these changes.
		/// </summary>
		protected GroupBox gbJobApplication;
		protected EditBox ebApNumber;
		protected EditBox ebApplType;
		protected EditBox ebLicenseCategory;
		protected EditBox ebPriority;
		protected EditBox ebBusinessName;
		protected EditBox ebDBAName;
		protected GroupBox grpAddress;
		protected UserControlContainer LicenseApplAddrCtrlContainer;
		protected GroupBox gbSite;
		protected DropDownBox ddbLocationType;
		protected DropDownItem ddiPrimary;
		protected DropDownItem ddiAssociated;
		protected EditBox ebParcel;
		protected EditBox ebProperty;
		protected AssetControl assetControl;
		protected GroupBox gbAppEmp;
		protected DropDownBox ddbApplicantType;
		protected EditBox ebLastName;
		protected EditBox Editbox1;
		protected EditBox Editbox2;
		protected EditBox ebFirstName;
		protected CheckBox cbPrimaryOnly;
		protected GroupBox gbMilestoneStatus;
		protected EditBox ebProcessState;
		protected EditBox ebApplStatus;
		protected SearchRange srLicenseDate;
		protected EditBox _ctl0_srFromLicDate;
		protected EditBox _ctl0_srToLicDate;
		protected SearchRange srPermitIssuedDate;
		protected EditBox _ctl0_srFromIssueDate;
		protected EditBox _ctl0_srToIssueDate;
		protected SearchRange srInactiveDate;
		protected EditBox _ctl0_srFromInactiveDate;
		protected EditBox _ctl0_srToInactiveDate;
		protected SearchRange srExpireDate;
		protected EditBox _ctl0_srFromExpireDate;
		protected EditBox _ctl0_srToExpireDate;
		protected SearchRange srGraceExpireDate;
		protected EditBox _ctl0_srFromGraceExpDate;
		protected EditBox _ctl0_srToGraceExpDate;
		protected GroupBox gbRelatedRecords;
		protected EditBox ebEndorsement;
		protected EditBox ebEndorsementType;

		#endregion

		/// <summary>
		/// Placeholder for stuff you need when the Page is loaded
		/// </summary>
		/// <param name="sender">the source Object</param>
		/// <param name="e">the Events arguments</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Attaches Page_Load to Load before the base Init handling runs; Load is raised later in
		/// the page life cycle, so the handler is in place when it fires.
		/// </summary>
		protected override void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Both collections are only appended to, never replaced, so callers must pass non-null
		/// collections and get back whatever they held plus the new conditions. Each control value
		/// is looked up by a name fragment through the applet, so a missing control simply adds
		/// nothing.
		/// </summary>
		public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives, ref DBOperativeCollection unionOperatives)
		{
			string strVal ;
			Result result = Result.Success;

			object sentValue = applet.GetControlValContaining("ddbApplicantType") ;
			if( sentValue != null )
			{
				strVal = sentValue.ToString() ;

				// A value that is neither a member name nor a numeric value of OtherContactType
				// makes Enum.Parse throw. A parsed type other than Applicant or Owner adds no
				// condition.
				OtherContactType cType = (OtherContactType)System.Enum.Parse(typeof(OtherContactType), strVal);

				if(cType == OtherContactType.Applicant)
					whereOperatives.Add(new IDOperativeByCommonID("CDR.BusinessLicense", "LicenseApplication.LicenseContacts.ContactType", ComparisonOperator.Equal, OtherContactType.Applicant)) ;
				else if(cType == OtherContactType.Owner)
					whereOperatives.Add(new IDOperativeByCommonID("CDR.BusinessLicense", "LicenseApplication.LicenseContacts.ContactType", ComparisonOperator.Equal, OtherContactType.Owner)) ;
			}
		
			// An empty or non-numeric entry gives 0. Only a key above zero adds a filter.
			int key = Converter.CastToInt(applet.GetControlValContaining("ebEndorsement"));
			if(key > 0)
			{
				// The component is created for the current user. A null component or a failed
				// LoadByKey adds no filter, and the search goes on without the endorsement
				// condition.
				IEndorsement endorsement = (IEndorsement)ServerApplication.NewComponent("Welririx.CDR.BusinessLicense.Endorsement",null, applet.CurrentUser);
				
				if((null != endorsement))
				{
					endorsement.EndorsementKey = key;
					result = endorsement.LoadByKey();
				
					if(result.IsSuccess == true)
					{
						// The filter is the key of the endorsement's license application, so the
						// search finds the application that owns that endorsement.
						whereOperatives.Add( new IDOperativeByCommonID("CDR.BusinessLicense", "LicenseApplication.LicenseKey",  ComparisonOperator.Equal, endorsement.LicenseApplication.LicenseKey ) );   
					}
				}
			}
			// Every location criterion below runs only when a location type was sent. strVal then
			// holds it, and only "Y" turns on the linked-location union logic.
			sentValue = applet.GetControlValContaining("ddbLocationType") ;
			if( sentValue != null )
			{
				strVal = sentValue.ToString() ;
			
				bool bFoundLink=false;
				// whrCol collects address conditions and addieCol their match against the
				// application's own address; whereAssetCol and unionAssetCol do the same for
				// assets, with psUnionCol nesting the asset union set.
				DBOperativeCollection psUnionCol = new DBOperativeCollection() ; 
				DBOperativeCollection whereLocationCol = new DBOperativeCollection() ; 
				DBOperativeCollection addieCol = new DBOperativeCollection() ; 
				DBOperativeCollection prCol = new DBOperativeCollection() ; 
				DBOperativeCollection whereParcelCol = new DBOperativeCollection() ; 
				DBOperativeCollection wherePropertyCol = new DBOperativeCollection() ; 
				DBOperativeCollection lcUnionCol = new DBOperativeCollection() ; 
				DBOperativeCollection whrCol = new DBOperativeCollection() ; 
				DBOperativeCollection whereAssetCol = new DBOperativeCollection() ; 
				DBOperativeCollection linkedLocationCol = new DBOperativeCollection() ; 
				DBOperativeCollection unionAssetCol=new DBOperativeCollection();  
				
 
				VisualApplet childApplet = null;
				// linkedLocationCol holds the linked-location flag exactly as it was chosen. It is added to
				// the where conditions only when a parcel, property or asset condition exists, so
				// the flag has no effect on its own.
				linkedLocationCol.Add(new IDOperativeByCommonID("CDR.BusinessLicense", "LicenseApplication.AssociatedProperties.isLinkedLocation",ComparisonOperator.Equal, strVal)) ;

				int checkBeforeCount;
				// With no address search applet hosted, FindChild gives null and the whole address
				// step is skipped.
				VisualDelegate addressDelegate = applet.FindChild("Welririx.Property.AddressSearchApplet");
				if( addressDelegate != null )
				{
					// Only a rise in the count shows that the address search added conditions.
					checkBeforeCount = whrCol.Count ;
					result = applet.GetAppletInstance(out childApplet, addressDelegate.AppletID, addressDelegate.Moniker);
					if(null != childApplet && result.IsSuccess)
					{
						// The address applet reads the form's control values and writes conditions
						// on the associated property's address into whrCol.
						result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(),
							"CDR.BusinessLicense", "LicenseApplication.AssociatedProperties.Address", null, whrCol, null, false);
					}
					// Example: the address applet adds two conditions and strVal is "Y". The count
					// goes from 0 to 2, so a linked-location equality joins whrCol, and the same
					// values are requested again against LicenseApplication.Address into addieCol
					// for the union.
					if (whrCol.Count > checkBeforeCount && strVal.CompareTo("Y")==0)
					{
						bFoundLink = true;
						whrCol.Add(new IDOperativeByCommonID("CDR.BusinessLicense", "LicenseApplication.AssociatedProperties.isLinkedLocation",ComparisonOperator.Equal, "Y")) ;
						result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(),
							"CDR.BusinessLicense", "LicenseApplication.Address", null, addieCol, null, false);
					}
				}

				string	strParcel			=	(string)applet.GetControlValContaining("ebParcel");
				// Parcel and property IDs are matched with Like. Each one goes into both its own
				// collection and whereLocationCol, so later code can choose between an OR of
				// everything and a single criterion.
				if (null != strParcel && strParcel.Length > 0)
				{
					whereParcelCol.Add(new IDOperativeByCommonID("CDR.BusinessLicense", "LicenseApplication.AssociatedProperties.Parcel.ParcelID",  ComparisonOperator.Like, strParcel  ) );   			
					whereLocationCol.Add(new IDOperativeByCommonID("CDR.BusinessLicense", "LicenseApplication.AssociatedProperties.Parcel.ParcelID",  ComparisonOperator.Like, strParcel  ) );   			
				}

				string	strProperty			=	(string)applet.GetControlValContaining("ebProperty");
	
				if (null != strProperty && strProperty.Length > 0)
				{
					wherePropertyCol.Add(new IDOperativeByCommonID("CDR.BusinessLicense", "LicenseApplication.AssociatedProperties.Property.PropertyID",  ComparisonOperator.Like, strProperty  ) );   			
					whereLocationCol.Add(new IDOperativeByCommonID("CDR.BusinessLicense", "LicenseApplication.AssociatedProperties.Property.PropertyID",  ComparisonOperator.Like, strProperty  ) );   			
				}

				string	assetControlMoniker			=	"";

				// Every child delegate is scanned and the last moniker containing the asset
				// control prefix is kept, skipping the NULL applet one. If none match, FindChild
				// receives an empty string.
				VisualDelegateCollection childCol = applet.GetChildDelegates();
				foreach(VisualDelegate childDelegate in childCol)
				{
					if(childDelegate.Moniker.IndexOf("Welririx.AssetManagement.AssetControl_")> -1 && childDelegate.Moniker != "Welririx.AssetManagement.AssetControl_NULLApplet")
					{
						assetControlMoniker = childDelegate.Moniker;
					}

				}
				VisualDelegate assetDelegate	=	applet.FindChild(assetControlMoniker);

				childApplet = null;

				if(null != assetDelegate)
				{
					checkBeforeCount = whereAssetCol.Count ;
					result = applet.GetAppletInstance(out childApplet, assetDelegate.AppletID, assetDelegate.Moniker);
					
					if(null != childApplet && result.IsSuccess)
					{
						// This overload takes no control-value enumerator and writes asset
						// conditions on LicenseApplication.AssociatedProperties into
						// whereAssetCol.
						result = childApplet.GetSearchParams("CDR.BusinessLicense", "LicenseApplication.AssociatedProperties", null, whereAssetCol, null, false);
					}
					if(whereAssetCol.Count > checkBeforeCount)
					{
						// With "Y", the asset conditions gain the linked-location flag, and the
						// asset applet is asked again against LicenseApplication itself. That set
						// is nested into psUnionCol with And inside and Or outside.
						if (strVal.CompareTo("Y")==0)
						{
							bFoundLink = true;
							whereAssetCol.Add(new IDOperativeByCommonID("CDR.BusinessLicense", "LicenseApplication.AssociatedProperties.isLinkedLocation",ComparisonOperator.Equal, "Y")) ;
							result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(), "CDR.BusinessLicense", "LicenseApplication", null, unionAssetCol, null, false ) ;
							psUnionCol.Add(new Welririx.Core.Data.IDOpNestCollection(unionAssetCol, Welririx.Core.Data.Concatinator.And,Welririx.Core.Data.Concatinator.Or));
						}
						// All asset conditions become one nested entry of whereLocationCol. One
						// asset condition set plus an entered parcel therefore gives a count of 2,
						// which takes the OR branch below.
						whereLocationCol.Add(new Welririx.Core.Data.IDOpNestCollection(whereAssetCol, Welririx.Core.Data.Concatinator.And,Welririx.Core.Data.Concatinator.Or));
					}
				}
				if( bFoundLink == true )
				{
					// The union query starts from a copy of every where condition present at this
					// point, including those the caller passed in, and then receives one
					// alternative location set.
					foreach(Welririx.Core.Data.IDOperative op in whereOperatives )
						unionOperatives.Add(op);
					
					// The checks run in priority order and at most one collection is used.
					// psUnionCol holds at most one nest from this method, so with Count > 1 its
					// branch is skipped and unionAssetCol is used instead.
					if (psUnionCol.Count > 1)
						unionOperatives.Add(new Welririx.Core.Data.IDOpNestCollection(psUnionCol, Welririx.Core.Data.Concatinator.Or, Welririx.Core.Data.Concatinator.Or));
					else if(addieCol.Count > 0)        
						unionOperatives.Add(addieCol);
					else if (prCol.Count > 0)        
						unionOperatives.Add(prCol);
					else if (lcUnionCol.Count > 0) 
						unionOperatives.Add(lcUnionCol);
					else if (unionAssetCol.Count > 0)
						unionOperatives.Add(unionAssetCol);
				} // bFoundLink if
				// Address conditions are added as one group, separate from the parcel, property
				// and asset choice that follows.
				if(whrCol.Count > 0)
				{
					whereOperatives.Add(whrCol);   
				}
				// Example: when both a parcel and a property are entered, whereLocationCol has a
				// count of 2 and is nested with Or, so a match on either qualifies. With only a
				// parcel, the count is 1 and whereParcelCol is added alone. The later branches
				// handle a single property or a single asset set in the same way.
				if (whereLocationCol.Count > 1)
				{
					whereOperatives.Add(new Welririx.Core.Data.IDOpNestCollection(whereLocationCol, Welririx.Core.Data.Concatinator.Or,Welririx.Core.Data.Concatinator.Or));
				}
				else if (whereParcelCol.Count > 0)
				{
					whereOperatives.Add(whereParcelCol);
				}
				else if (wherePropertyCol.Count > 0)
				{
					whereOperatives.Add(wherePropertyCol);
				}
				else if (whereAssetCol.Count > 0)
				{
					whereOperatives.Add(whereAssetCol);
				}
				// The flag check uses the combined collection, so it is added whenever any parcel,
				// property or asset condition was gathered, whichever branch above was taken.
				if (whereLocationCol.Count > 0)
				{
					whereOperatives.Add(linkedLocationCol);
				} 
			}
		}
	} // End of class
} // End of namespace
