/*
 * Turns the project-application advanced search form into database filter operatives for a map
 * applet. The form's controls are declared here, but the static GatherMiscSearchCriteria reads
 * their values from the MainMapApplet by control-name fragment rather than through these fields.
 * It first adds an applicant-type filter. Then, when a location type is chosen, it collects
 * address, parcel, property and asset criteria from the form and from child applets into separate
 * collections. When the location type is "Y" and any of those criteria exist, it also fills the
 * caller's union collection so a separate select can run against application-level locations.
 */
using System;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.CDR.Project;

namespace Welririx.GIS
{
   public class AdvancedCriteriaProjectAppl : System.Web.UI.UserControl
   {
      /// <summary>
      /// Designer-bound controls. The static search method never reads these fields; it looks
      /// values up by name fragments such as ddbApplicantType, ddbLocationType, ebParcel and
      /// ebProperty, so those control IDs must keep matching the strings used there.
      /// </summary>
      protected Welririx.UI.Web.Controls.GroupBox gbJobApplication;
      protected Welririx.UI.Web.Controls.EditBox ebApNumber;
      protected Welririx.UI.Web.Controls.EditBox ebApplType;
      protected Welririx.UI.Web.Controls.EditBox ebProjectName;
      protected Welririx.UI.Web.Controls.EditBox ebPlanSubDivEditBox;
      protected Welririx.UI.Web.Controls.EditBox ebPriority;
      protected Welririx.UI.Web.Controls.EditBox ebWorkType;
      protected Welririx.UI.Web.Controls.EditBox ebOccupancyType;
      protected Welririx.UI.Web.Controls.GroupBox grpAddress;
      protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
      protected Welririx.UI.Web.Controls.GroupBox gbSite;
      protected Welririx.UI.Web.Controls.DropDownBox ddbLocationType;
      protected Welririx.UI.Web.Controls.DropDownItem ddiPrimary;
      protected Welririx.UI.Web.Controls.DropDownItem ddiAssociated;
      protected Welririx.UI.Web.Controls.EditBox ebParcel;
      protected Welririx.UI.Web.Controls.EditBox ebProperty;
      protected Welririx.UI.Web.Controls.AssetControl assetControl;
      protected Welririx.UI.Web.Controls.GroupBox gbAppEmp;
      protected Welririx.UI.Web.Controls.DropDownBox ddbApplicantType;
      protected Welririx.UI.Web.Controls.EditBox ebCapacityType;
      protected Welririx.UI.Web.Controls.EditBox ebLastName;
      protected Welririx.UI.Web.Controls.EditBox ebFirstName;
      protected Welririx.UI.Web.Controls.EditBox ebEmployee;
      protected Welririx.UI.Web.Controls.CheckBox cbPrimaryOnly;
      protected Welririx.UI.Web.Controls.CheckBox cbAdvancedSearchOpenRecordCheck;
      protected Welririx.UI.Web.Controls.GroupBox gbMilestoneStatus;
      protected Welririx.UI.Web.Controls.EditBox ebMilestsone;
      protected Welririx.UI.Web.Controls.EditBox ebApplStatus;
      protected Welririx.UI.Web.Controls.SearchRange srProcessedDate;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromProcessedDate;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_srToProcessedDate;
      protected Welririx.UI.Web.Controls.SearchRange srCOOApprovedDate;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_ApprovedFromRangeBox;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_ApprovedToRangeBox;
      protected Welririx.UI.Web.Controls.SearchRange srFinalizedDate;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromFinalizedDate;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_srToFinalizedDate;
      protected Welririx.UI.Web.Controls.SearchRange srTempCOOIssuedDate;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromTempCOOIssuedDate;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_srToTempCOOIssuedDate;
      protected Welririx.UI.Web.Controls.SearchRange srCOODate;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromIssueDate;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_srToIssueDate;
      protected Welririx.UI.Web.Controls.SearchRange srExpireDate;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromExpireDate;
      protected Welririx.UI.Web.Controls.EditBox _ctl0_srToExpireDate;
      protected Welririx.UI.Web.Controls.GroupBox gbRelatedRecords;
      protected Welririx.UI.Web.Controls.EditBox ebGroupName;


      protected Welririx.UI.Web.Controls.EditBox ebPlanNoEditBox;



      protected void Page_Load(object sender, System.EventArgs e)
      {
      }

      #region Web Form Designer generated code
      /// <summary>
      /// InitializeComponent runs before base.OnInit so that the Load handler is attached before
      /// the rest of the control's lifecycle; Page_Load itself does nothing.
      /// </summary>
      override protected void OnInit(EventArgs e)
      {
         //
         // CODEGEN: This call is required by the ASP.NET Web Form Designer.
         //
         InitializeComponent();
         base.OnInit(e);
      }

      private void InitializeComponent()
      {
         this.Load += new System.EventHandler(this.Page_Load);
      }
      #endregion

      /// <summary>
      /// Both collections are only appended to, never replaced, so the caller must pass non-null
      /// instances it owns. Anything already in whereOperatives when a union search is built is
      /// copied into unionOperatives, so filters the caller added beforehand apply to both selects.
      /// </summary>
      public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives, ref DBOperativeCollection unionOperatives )
      {
         string selectedValue;
         Result result = Result.Success;

         // A null value adds no applicant filter.
         object oVal = applet.GetControlValContaining("ddbApplicantType");

         if (oVal != null)
         {
            selectedValue = oVal.ToString();

            // Enum.Parse throws ArgumentException when the value is neither an enum member name
            // nor a number; a parsed value other than Employee, Owner or Public adds no filter.
            ProjectApplicantType applicantType = (ProjectApplicantType)Enum.Parse(typeof(ProjectApplicantType), selectedValue);  

            if (applicantType == ProjectApplicantType.Employee)
            {
               whereOperatives.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Applicants.ApplicantType", ComparisonOperator.Equal, ProjectApplicantType.Employee));
            }
            else if (applicantType == ProjectApplicantType.Owner)
            {
               whereOperatives.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Applicants.ApplicantType", ComparisonOperator.Equal, ProjectApplicantType.Owner));

            }
            else if (applicantType == ProjectApplicantType.Public)
            {
               whereOperatives.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Applicants.ApplicantType",ComparisonOperator.Equal, ProjectApplicantType.Public));
            }
         }

         // Location type
         oVal = applet.GetControlValContaining("ddbLocationType");
         // Everything below runs only when a location type value exists; without one, no address,
         // parcel, property or asset criteria are gathered.
         if (oVal != null)
         {
            selectedValue = oVal.ToString();


            //----Set flag to indicate if we shld do a seperate select for LinkedLocation
            bool isUnionSearch = false;

            //----Init our collections
            DBOperativeCollection opCollWhereParcel = new DBOperativeCollection();
            DBOperativeCollection opCollUnionParcel = new DBOperativeCollection();
            DBOperativeCollection opCollWhereProperty = new DBOperativeCollection();
            DBOperativeCollection opCollUnionProperty = new DBOperativeCollection();
            DBOperativeCollection opCollWhereApplication = new DBOperativeCollection();
            DBOperativeCollection opCollUnionApplication = new DBOperativeCollection();
            DBOperativeCollection opCollWhereLinkedLocation = new DBOperativeCollection();
            DBOperativeCollection opCollUnionLinkedLocation = new DBOperativeCollection();

            //----Init the where and union parameters
            DBOperativeCollection opCollAddressWhere = new DBOperativeCollection();
            DBOperativeCollection opCollAddressUnion = new DBOperativeCollection();
            DBOperativeCollection opCollAssociatedProperties = new DBOperativeCollection();

            //----First make sure to ONLY grab Linked Locations
            opCollWhereLinkedLocation.Add(new IDOperativeByCommonID("CDR.Project",
                  "ProjectApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal,
                  selectedValue));

            //----Get Address information
            VisualDelegate addressSearchDelegate = applet.FindChild("Welririx.Property.AddressSearchApplet");
            int origAddrWhereCount = 0;
            VisualApplet childApplet = null;

            if (addressSearchDelegate != null)
            {
               //#95891 - Before we assume that this address seach has valid search criteria, record how many operatives we have in the where clause
               origAddrWhereCount = opCollAddressWhere.Count;
               // The count taken just above lets the check further down tell whether the address
               // applet added any criteria to opCollAddressWhere.
               result = applet.GetAppletInstance(out childApplet, addressSearchDelegate.AppletID, addressSearchDelegate.Moniker);
               if ((childApplet != null) && result.IsSuccess)
               {
                   // The address applet fills opCollAddressWhere against the associated-properties
                   // address path.
                   result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(),
                       "CDR.Project", "ProjectApplication.AssociatedProperties.Address", null, opCollAddressWhere, null);
               }

               //#94888 - We know that if we're doing linked locations and the client has specified address criteria...
               if (opCollAddressWhere.Count > origAddrWhereCount && selectedValue.CompareTo("Y") == 0)
               {
                   //#94888 - ...we need to separate the select
                   isUnionSearch = true;
                   // This second call targets the application's own address path and fills
                   // opCollAddressUnion. It runs only when the first call added criteria and the
                   // location type is "Y".
                   result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(),
                       "CDR.Project", "ProjectApplication.Address",
                       null, opCollAddressUnion, null);
               }
            }
            //----Get Parcel
            string parcelID = (string)applet.GetControlValContaining("ebParcel");
            // A missing or empty parcel adds nothing. StartsWith means "12" also matches "123".
            // The parcel filter goes into both the parcel-only and the combined application
            // collection so that the selection at the end can use either one.
            if (parcelID != null && parcelID.Length > 0)
            {
                opCollWhereParcel.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.Parcel.ParcelID",
                    ComparisonOperator.StartsWith, parcelID));
                opCollWhereApplication.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.Parcel.ParcelID",
                    ComparisonOperator.StartsWith, parcelID));


                //Check if we are doing an Appl only and an Associated
                if(selectedValue.CompareTo("Y") == 0)
                {

                    //We need to separate the select
                    isUnionSearch = true;

                    //Add the same criteria to the Linked Parcel/Prop AND the application-level search
                    opCollUnionParcel.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Parcel.ParcelID",
                        ComparisonOperator.StartsWith, parcelID));
                    // The application-level parcel path also goes into the linked-location union
                    // collection, which the union step nests when it holds two or more operatives.
                    opCollUnionLinkedLocation.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Parcel.ParcelID",
                        ComparisonOperator.StartsWith, parcelID));
                }
            }
            //----Get Property
            string propertyID = (string)applet.GetControlValContaining("ebProperty");
            // Same handling as parcel: property-only and combined collections, plus union copies
            // when the location type is "Y".
            if (propertyID != null && propertyID.Length > 0)
            {
                opCollWhereProperty.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.Property.PropertyID",
                    ComparisonOperator.StartsWith, propertyID));
                opCollWhereApplication.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.AssociatedProperties.Property.PropertyID",
                    ComparisonOperator.StartsWith, propertyID));

                //Check if we are doing an Appl only and an Associated
                if (selectedValue.CompareTo("Y") == 0)
                {

                    //We need to separate the select
                    isUnionSearch = true;

                    //Add the same criteria to the Linked Parcel/Prop AND the application-level search
                    opCollUnionProperty.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Property.PropertyID",
                        ComparisonOperator.StartsWith, propertyID));
                    opCollUnionLinkedLocation.Add(new IDOperativeByCommonID("CDR.Project", "ProjectApplication.Property.PropertyID",
                        ComparisonOperator.StartsWith, propertyID));
                }
            }
            //----Get Asset field criteria, if any
            string assetControlMoniker = "";
            VisualDelegateCollection childDelegates = applet.GetChildDelegates();
            // If several children match, the last matching moniker wins; the NULLApplet moniker is
            // skipped.
            foreach (VisualDelegate item in childDelegates)
            {
                if (item.Moniker.IndexOf("Welririx.AssetManagement.AssetControl_") > -1
                   && item.Moniker != "Welririx.AssetManagement.AssetControl_NULLApplet")
                {
                    assetControlMoniker = item.Moniker;
                }
            }

            VisualDelegate assetDelegate = applet.FindChild(assetControlMoniker);
            childApplet = null;
            if (assetDelegate != null)
            {
                // Comparing against this count afterwards shows whether the asset applet produced
                // any criteria.
                int origNumOps = opCollAssociatedProperties.Count;
                // childApplet is reused here to hold the asset applet instance.
                result = applet.GetAppletInstance(out childApplet, assetDelegate.AppletID, assetDelegate.Moniker);
                if ((childApplet != null) && result.IsSuccess)
                {
                    result = childApplet.GetSearchParams("CDR.Project", "ProjectApplication.AssociatedProperties", null,
                          opCollAssociatedProperties, null);
                }

                //Check if AssetControl search class generated some search criteria
                if (opCollAssociatedProperties.Count > origNumOps)
                {
                    //If we are doing "Appl" only/"Y" then we need to separate the select
                    if (selectedValue.CompareTo("Y") == 0)
                    {
                        //We need to separate the select
                        isUnionSearch = true;

                        // This runs even when the instance lookup above failed, so it relies on
                        // childApplet being non-null whenever asset criteria were produced.
                        result = childApplet.GetSearchParams(applet.VContext.ControlValues.GetEnumerator(),
                              "CDR.Project", "ProjectApplication", null, opCollUnionApplication, null);
                        // The asset applet's application-level criteria are nested as one And
                        // group inside the linked-location union collection.
                        opCollUnionLinkedLocation.Add(new IDOpNestCollection(opCollUnionApplication, Concatinator.And, Concatinator.None));
                    }
                    // Asset criteria join the combined application collection as one nested And
                    // group, so they count as a single operative there.
                    opCollWhereApplication.Add(new IDOpNestCollection(opCollAssociatedProperties, Concatinator.And, Concatinator.None));
                }
            }

            //----Start building the Where Clause and the Union Clause (to do "All" or "Y" criteria)
            if (isUnionSearch)
            {
                //#94888 - Add all the WHERE operatives into the UNION bundle
                foreach (IDOperative operative in whereOperatives)
                {
                    // This copy happens before the address and application criteria below are
                    // added to whereOperatives. So the union set receives only the caller's
                    // operatives and the applicant-type filter from here, not this block's where
                    // criteria.
                    unionOperatives.Add(operative);
                }

                //----Add the LinkedLocationCriteria (at APPL-level)
                if (opCollUnionLinkedLocation.Count > 1)
                {
                    unionOperatives.Add(new IDOpNestCollection(opCollUnionLinkedLocation, Concatinator.None, Concatinator.None));
                }
                else if (opCollAddressUnion.Count > 0)
                {
                    unionOperatives.Add(opCollAddressUnion);
                }
                else if (opCollUnionParcel.Count > 0)
                {
                    unionOperatives.Add(opCollUnionParcel);
                }
                else if (opCollUnionProperty.Count > 0)
                {
                    unionOperatives.Add(opCollUnionProperty);
                }
                else if (opCollUnionApplication.Count > 0)
                {
                    unionOperatives.Add(opCollUnionApplication);
                }
            }
            
            //----Add the ADDRESS criteria to WHERE bundle
            if (opCollAddressWhere.Count > 0)
            {
                // Address criteria join the where bundle whenever present, whatever the location
                // type.
                whereOperatives.Add(opCollAddressWhere);
            }
            //----Add the APPL-LEVEL criteria to WHERE bundle
            if (opCollWhereApplication.Count > 1)
            {
                whereOperatives.Add(new IDOpNestCollection(opCollWhereApplication, Concatinator.None, Concatinator.None));
            }
            else if (opCollWhereParcel.Count > 0)
            {
                whereOperatives.Add(opCollWhereParcel);
            }
            else if (opCollWhereProperty.Count > 0)
            {
                whereOperatives.Add(opCollWhereProperty);
            }
            else if (opCollAssociatedProperties.Count > 0)
            {
                whereOperatives.Add(opCollAssociatedProperties);
            }

            //----Add the APPL->LINK criteria to ALL bundle
            if (opCollWhereApplication.Count > 0)
            {
                // The linked-location filter is attached only when some parcel, property or asset
                // criterion was gathered.
                whereOperatives.Add(opCollWhereLinkedLocation);
            }
         }
      }
   }
}
