/*
 * Builds the where operatives for the advanced property search. It reroutes property-address
 * criteria through PropertyAddressLinks and adds an asset operative when asset criteria are
 * present. Like the parcel version, GatherMiscSearchCriteria takes a working set of criteria: from
 * SearchUIService.CreateSearchOperatives when the caller's collection is empty, otherwise copied
 * from that collection. It then clears the caller's collection and refills it in the original
 * order. Asset criteria are detected in two ways: an asset control child delegate found on the
 * applet, or any common-ID operative whose text names AssetManagement.Asset. The asset operative
 * is appended last, at most once.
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
    public class AdvancedCriteriaProperty : System.Web.UI.UserControl
    {
        /// <summary>
        /// Designer-bound controls. The static search method below reads none of these fields.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
        protected Welririx.UI.Web.Controls.EditBox ebPropertyID;
        protected Welririx.UI.Web.Controls.EditBox ebPropertyName;
        protected Welririx.UI.Web.Controls.EditBox ebPropertyType;
        protected Welririx.UI.Web.Controls.CheckBox cbAdvancedSearchExpireCheck;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.UserControlContainer PropertyAddrCtrlContainer;
        protected Welririx.UI.Web.Controls.GroupBox gbAsset;
        protected Welririx.UI.Web.Controls.AssetControl assetControl;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
        protected Welririx.UI.Web.Controls.EditBox ebParcelID;
        protected Welririx.UI.Web.Controls.EditBox ebParcelName;
        protected Welririx.UI.Web.Controls.EditBox ebParcelType;
        protected Welririx.UI.Web.Controls.EditBox ebParcelStatus;
        protected Welririx.UI.Web.Controls.EditBox ebCounty;
        protected Welririx.UI.Web.Controls.EditBox ebArea;
        protected Welririx.UI.Web.Controls.EditBox ebSubdivision;
        protected Welririx.UI.Web.Controls.EditBox ebSection;
        protected Welririx.UI.Web.Controls.EditBox ebLot;
        protected Welririx.UI.Web.Controls.EditBox ebBlock;

        #region Page Load
        protected void Page_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// InitializeComponent runs first so the empty Page_Load is attached to Load.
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
        /// Gathers the location specific searching criteria.
        /// </summary>
        /// <param name="applet">The applet.</param>
        /// <param name="whereOperatives">The where operatives.</param>
        public static void GatherMiscSearchCriteria(MainMapApplet applet, ref DBOperativeCollection whereOperatives)
        {
            // search operatives
            // replace all the specific field search conditions with overall conditions
            DBOperativeCollection originalOperatives = new DBOperativeCollection();

            if (whereOperatives.Count == 0)
            {

                // This only runs when the caller passed no operatives; the service's
                // WhereOperatives then becomes the working set.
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
                // Only references are copied, so the Clear further down leaves these operatives
                // intact.
                foreach (IDOperative item in whereOperatives)
                {
                    originalOperatives.Add(item);
                }
            }

            // Scans the applet's child delegates for the first moniker containing the
            // AssetControl_ prefix, skipping the _NULLApplet one; FindChild then resolves that
            // moniker. Afterwards, only whether a delegate was found is used.
            VisualDelegateCollection oDelegates = applet.GetChildDelegates();

            VisualDelegate assetDelegate = null;

            foreach (VisualDelegate childDelegate in oDelegates)
            {

                if (childDelegate.Moniker.IndexOf("Welririx.AssetManagement.AssetControl_") > -1
                    && childDelegate.Moniker != "Welririx.AssetManagement.AssetControl_NULLApplet")
                {
                    assetDelegate = applet.FindChild(childDelegate.Moniker);
                    break;
                }
            }

            // This is true when an asset control child was found. The loop below can also set it
            // but never clears it.
            bool hasAssetCriteria = (!(assetDelegate == null));
            // Cleared only after the copy, since originalOperatives may hold the same operative
            // objects.
            whereOperatives.Clear();

            // step through the old operative and change the property address references
            for (int i = 0; i < originalOperatives.Count; i++)
            {

                IDOperativeByCommonID commonIdOperative = originalOperatives[i] as IDOperativeByCommonID;

                if (commonIdOperative != null)
                {
                    // Upper-casing makes both substring checks below case-insensitive, so
                    // property.address. matches as well.
                    String qCommonIdString = commonIdOperative.ToString().ToUpper();

                    if (qCommonIdString.IndexOf("PROPERTY.ADDRESS.") != -1)
                    {
                        string sProductFamily = commonIdOperative.ProductFamilyAndTableArray[0].sProductFamily;
                        // check if there is a wild card in the search and add one if needed.
                        string wildcardSuffix = commonIdOperative.Value.ToString().IndexOf('%') == -1 ? "%" : "";
                        // String.Replace turns every Address occurrence in the qualified ID into
                        // AddressKey, and PropertyInformation.PropertyAddressLinks. is put in
                        // front. The value then gets the trailing % rule, so Main becomes Main%.
                        string idToUse = commonIdOperative.QualifiedCommonID.Replace("Address", "AddressKey");
                        whereOperatives.Add(new IDOperativeByCommonID(sProductFamily, "PropertyInformation.PropertyAddressLinks." + idToUse,
                            ComparisonOperator.LIKECASEINS, commonIdOperative.Value + wildcardSuffix));
                    }
                    else
                    {
                        whereOperatives.Add(commonIdOperative);
                    }

                    // This is checked for every common-ID operative, rewritten or not, so an
                    // address operative whose text also names an asset field still sets the flag.
                    if (qCommonIdString.IndexOf("ASSETMANAGEMENT.ASSET.") != -1)
                    {
                        // if there is a search criterea on an asset field
                        hasAssetCriteria = true;
                    }

                }
                else
                {
                    // Operatives that are not IDOperativeByCommonID are copied through without any
                    // asset check.
                    whereOperatives.Add(originalOperatives[i]);

                }
            }

            if (hasAssetCriteria)
            {
                // Appended after all other operatives, once, however many asset criteria were
                // found. It compares PropertyInformation.AssetProperties.AssetKey.AssetKey with EQ
                // against 1.
                whereOperatives.Add(new IDOperativeByCommonID("Property", "PropertyInformation.AssetProperties.AssetKey.AssetKey", ComparisonOperator.EQ, 1));
            }

        }
        #endregion
    }
}
