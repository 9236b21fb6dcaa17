/*
 * Collects the linked-parcel and linked-property search boxes of the advanced address search into
 * where operatives for a Property search. GatherMiscSearchCriteria is static and reads nothing
 * from an instance. It asks the given applet for each box's value by control ID and passes it to
 * one of two helpers. When the value is non-empty, the helper appends a LIKECASEINS operative on a
 * path under Address. The two helpers differ only in the link path they put in front of the field
 * name. Operatives are only appended, so whatever the caller already put in the collection stays
 * ahead of them.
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
    public class AdvancedCriteriaAddress : System.Web.UI.UserControl
    {
        /// <summary>
        /// Designer-bound controls. The search code below never reads these fields; it fetches
        /// values through the applet using the literal ID strings passed to the helpers.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.UserControlContainer ParcelAddrCtrlContainer;
        protected Welririx.UI.Web.Controls.CheckBox cbAdvancedSearchEffectiveExpireCheck;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedParcelID;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedParcelName;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedParcelType;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedParcelStatus;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedArea;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedDistrict;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedSubdivision;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedSection;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedCounty;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedLot;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedBlock;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox4;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedPropertyName;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedPropertyID;
        protected Welririx.UI.Web.Controls.EditBox ebLinkedPropertyType;

        #region Page Load
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit and wires the empty Page_Load to the Load
        /// event.
        /// </summary>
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
        /// Builds the Where Clause for the address
        /// </summary>
        /// <param name="applet">The applet.</param>
        /// <param name="whereOperatives">The where operatives.</param>
        public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives)
        {

            // The eleven parcel boxes are checked in this order, and their operatives land in the
            // collection in the same order. A box left empty adds nothing. The second argument is
            // the path under Parcel, so ebLinkedParcelType is searched on
            // Address.AddressParcelLinks.Parcel.ParcelType.Code.
            AddLinkedParcelWhere(applet, whereOperatives, "ebLinkedParcelID", "ParcelID");
            AddLinkedParcelWhere(applet, whereOperatives, "ebLinkedParcelName", "ParcelName");
            AddLinkedParcelWhere(applet, whereOperatives, "ebLinkedParcelType", "ParcelType.Code");
            AddLinkedParcelWhere(applet, whereOperatives, "ebLinkedParcelStatus", "ParcelStatus.Code");
            AddLinkedParcelWhere(applet, whereOperatives, "ebLinkedCounty", "County.Code");
            AddLinkedParcelWhere(applet, whereOperatives, "ebLinkedArea", "Area.Code");
            AddLinkedParcelWhere(applet, whereOperatives, "ebLinkedSubdivision", "SubDivisionCode");
            AddLinkedParcelWhere(applet, whereOperatives, "ebLinkedSection", "Section");
            AddLinkedParcelWhere(applet, whereOperatives, "ebLinkedLot", "Lot");
            AddLinkedParcelWhere(applet, whereOperatives, "ebLinkedBlock", "Block");
            AddLinkedParcelWhere(applet, whereOperatives, "ebLinkedDistrict", "ParcelDistricts.District");


            // The three property boxes go through the PropertyAddressLinks path instead; for
            // example, ebLinkedPropertyType is searched on
            // Address.PropertyAddressLinks.PropertyKey.PropertyType.Code.
            AddLinkedPropertyWhere(applet, whereOperatives, "ebLinkedPropertyID", "PropertyID");
            AddLinkedPropertyWhere(applet, whereOperatives, "ebLinkedPropertyName", "PropertyName");
            AddLinkedPropertyWhere(applet, whereOperatives, "ebLinkedPropertyType", "PropertyType.Code");
        }


        /// <summary>
        /// Adds the property where clause if necessary
        /// </summary>
        /// <param name="applet">The applet.</param>
        /// <param name="oWhere">The o where.</param>
        /// <param name="controlID">The control ID.</param>
        /// <param name="propertyName">Name of the property.</param>
        private static void AddLinkedPropertyWhere(MainMapApplet applet, DBOperativeCollection oWhere, string controlID, string propertyName)
        {
            // The result is cast to string, so for these IDs the applet must return a string or
            // null.
            string controlVal = (string)applet.GetControlValContaining(controlID);
            // Null and empty values skip the operative entirely. A value made only of spaces is
            // not empty and still produces one.
            if (controlVal != null && controlVal != string.Empty)
            {
                // Each ? typed by the user becomes _, the single-character wildcard of a SQL LIKE
                // pattern, so 12?4 becomes 12_4. No % is appended here, unlike the rewrites in the
                // parcel and property searches.
                controlVal = controlVal.Replace("?", "_");
                // The product family is Property and the common ID is the
                // PropertyAddressLinks.PropertyKey path plus the field name passed in.
                IDOperativeByCommonID opByID = new IDOperativeByCommonID("Property", "Address.PropertyAddressLinks.PropertyKey." + propertyName,
                    ComparisonOperator.LIKECASEINS, controlVal);
                oWhere.Add(opByID);
            }
        }

        /// <summary>
        /// Adds the Parcel search critera for the linked Parcels
        /// </summary>
        /// <param name="applet">The applet.</param>
        /// <param name="oWhere">The o where.</param>
        /// <param name="controlID">The control ID.</param>
        /// <param name="propertyName">Name of the property.</param>
        private static void AddLinkedParcelWhere(MainMapApplet applet, DBOperativeCollection oWhere, string controlID, string propertyName)
        {
            // These are the same steps as AddLinkedPropertyWhere: null or empty values are skipped
            // and ? becomes _. The product family is still Property, but the path runs through
            // AddressParcelLinks.Parcel.
            string controlVal = (string)applet.GetControlValContaining(controlID);
            if (controlVal != null && controlVal != string.Empty)
            {
                controlVal = controlVal.Replace("?", "_");
                IDOperativeByCommonID opByID = new IDOperativeByCommonID("Property", "Address.AddressParcelLinks.Parcel." + propertyName,
                    ComparisonOperator.LIKECASEINS, controlVal);
                oWhere.Add(opByID);
            }
        }
        #endregion
    }
}
