/*
 * Builds the where operatives for the advanced parcel search, adding linked-property criteria and
 * rewriting property-address criteria so they reach addresses through the parcel.
 * GatherMiscSearchCriteria first builds a working set. When the caller's collection is empty, it
 * asks SearchUIService.CreateSearchOperatives for where operatives, passing that empty collection
 * in; otherwise it copies the caller's operatives. It then appends the linked-property operatives,
 * clears the caller's collection and refills that same collection, converting each
 * Property.Address. operative into one under Parcel.AddressParcelLinks. The caller keeps its own
 * collection object with new contents.
 */
using System;
using Welririx.Core;
using Welririx.Core.Source;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Xml.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.GIS
{
    public class AdvancedCriteriaParcel : System.Web.UI.UserControl
    {
        /// <summary>
        /// Designer-bound controls. GatherMiscSearchCriteria reads the property boxes through the
        /// applet by ID string, not through these fields.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
        protected Welririx.UI.Web.Controls.EditBox ebParcelID;
        protected Welririx.UI.Web.Controls.EditBox ebParcelName;
        protected Welririx.UI.Web.Controls.EditBox ebParcelType;
        protected Welririx.UI.Web.Controls.EditBox ebParcelStatus;
        protected Welririx.UI.Web.Controls.EditBox ebArea;
        protected Welririx.UI.Web.Controls.EditBox ebDistrict;
        protected Welririx.UI.Web.Controls.EditBox ebSubdivision;
        protected Welririx.UI.Web.Controls.EditBox ebSection;
        protected Welririx.UI.Web.Controls.EditBox ebCounty;
        protected Welririx.UI.Web.Controls.EditBox ebLot;
        protected Welririx.UI.Web.Controls.EditBox ebBlock;
        protected Welririx.UI.Web.Controls.CheckBox cbAdvancedSearchExpireCheck;
        protected Welririx.UI.Web.Controls.GroupBox grpAddress;
        protected Welririx.UI.Web.Controls.UserControlContainer ParcelAddrCtrlContainer;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
        protected Welririx.UI.Web.Controls.EditBox ebPropertyName;
        protected Welririx.UI.Web.Controls.EditBox ebPropertyID;
        protected Welririx.UI.Web.Controls.EditBox ebPropertyType;

        #region Page Load
        protected void Page_Load(object sender, System.EventArgs e)
        {
           
        }

        override protected void OnInit(System.EventArgs e)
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

        #region Add in search operatives
        /// <summary>
        /// Gathers the location specific searching criteria.
        /// </summary>
        /// <param name="applet">The applet.</param>
        /// <param name="whereOperatives">The where operatives.</param>
        public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives)
        {
            // search operatives
            // replace all the specific field search conditions with overall conditions

            DBOperativeCollection originalOperatives = new DBOperativeCollection();

            // if the where operative count is not 0 then don't do the following
            if (whereOperatives.Count == 0)
            {
                // This only runs when the caller passed no operatives. The empty collection goes
                // in as InitialWhereOperatives, no grid data is set, and the service's
                // WhereOperatives becomes the working set.
                Search.Service.SearchResults sr = Search.Service.SearchUIService.CreateSearchOperatives(
                    new Search.Service.RequestContext
                    {
                        SelectOperatives = null,
                        InitialWhereOperatives = whereOperatives,
                        Substitute = false,
                        VisualContext = applet.VContext,
                        Provider = applet.CurrentUser.UsersDefaultProvider,
                        SetResultingGridData = false,
                        UseDynamicDistinct = true
                    });

                originalOperatives = sr.WhereOperatives;
            }
            else
            {
                // Only references are copied, so the Clear below empties the caller's collection
                // without losing these operatives.
                foreach (IDOperative item in whereOperatives)
                {
                    originalOperatives.Add(item);
                }
            }

            // These are added to the working set before the rewrite loop, so they pass through it
            // too and end up after the original operatives. Each non-empty box gives a LIKECASEINS
            // operative on Parcel.Property_Parcels.PropertyKey plus the field name, after ? has
            // become _.
            AddLinkedPropertyWhere(applet, originalOperatives, "ebPropertyID", "PropertyID");
            AddLinkedPropertyWhere(applet, originalOperatives, "ebPropertyName", "PropertyName");
            AddLinkedPropertyWhere(applet, originalOperatives, "ebPropertyType", "PropertyType.Code");

            // This must come after the copy above. The loop refills this same collection, and that
            // is what the caller sees through the ref parameter.
            whereOperatives.Clear();

            // step through the old operative and change any address references
            for (int i = 0; i < originalOperatives.Count; i++)
            {

                // Operatives of any other type fall to the else branch and are passed through
                // unchanged.
                IDOperativeByCommonID commonIdOperative = originalOperatives[i] as IDOperativeByCommonID;

                if (commonIdOperative != null)
                {
                    String qCommonIdString = commonIdOperative.ToString();

                    // The match is on the operative's ToString text and is case-sensitive, unlike
                    // the upper-cased match in AdvancedCriteriaProperty.
                    if (qCommonIdString.IndexOf("Property.Address.") != -1)
                    {
                        // The product family comes from the first ProductFamilyAndTableArray
                        // entry, and the new common ID puts Parcel.AddressParcelLinks. in front of
                        // the original QualifiedCommonID.
                        string sProductFamily = commonIdOperative.ProductFamilyAndTableArray[0].sProductFamily;
                        // A % is appended only when the value has none: Main becomes Main%, while
                        // Ma%n is kept as it is.
                        string wildcardSuffix = commonIdOperative.Value.ToString().IndexOf('%') == -1 ? "%" : "";
                        whereOperatives.Add(new IDOperativeByCommonID(sProductFamily, "Parcel.AddressParcelLinks." + commonIdOperative.QualifiedCommonID,
                            ComparisonOperator.LIKECASEINS, commonIdOperative.Value + wildcardSuffix));
                    }
                    else
                    {
                        // Non-address operatives keep their original object and their position in
                        // the order.
                        whereOperatives.Add(commonIdOperative);
                    }
                }
                else
                {
                    whereOperatives.Add(originalOperatives[i]);
                }
            }



        }

        /// <summary>
        /// Adds the linked properties where clause to the where operative
        /// </summary>
        /// <param name="applet">The applet.</param>
        /// <param name="oWhere">The o where.</param>
        /// <param name="controlID">The control ID.</param>
        /// <param name="propertyName">Name of the property.</param>
        private static void AddLinkedPropertyWhere(MainMapApplet applet, DBOperativeCollection oWhere, string controlID, string propertyName)
        {
            string controlVal = (string)applet.GetControlValContaining(controlID);
            if (controlVal != null && controlVal != string.Empty)
            {
                controlVal = controlVal.Replace("?", "_");
                IDOperativeByCommonID opByID = new IDOperativeByCommonID("Property", "Parcel.Property_Parcels.PropertyKey." + propertyName,
                    ComparisonOperator.LIKECASEINS, controlVal);
                oWhere.Add(opByID);
            }
        }
        #endregion
    }
}
