// Stand-in for the Welririx platform: another module's search applets that the map hands its advanced
// search to (asset and asset inspection lookups). Their views hold bound criteria; the search fills
// the results grid.
using System.Linq;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Search.Service;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
    public class SearchApplet : ContainedVisualApplet
    {
        /// <summary>ID of the hidden edit box that holds the client id of the results grid.</summary>
        public const string EditBoxGridName = "ebResultsGridID";

        protected string GetGridName()
        {
            return GetControlValueContaining(EditBoxGridName) as string ?? "gridSearchResults";
        }

        /// <summary>Searches with the bound criteria and puts the rows into the results grid.</summary>
        public Result PerformSearch()
        {
            SearchResults results = SearchUIService.PerformSearch(new RequestContext
            {
                InitialWhereOperatives = GetInitialOperatives(),
                VisualContext = VContext,
                Provider = CurrentUser.UsersDefaultProvider,
                SetResultingGridData = true,
                UseDynamicDistinct = true
            });
            return results.GridData == null ? Result.Success : SetControlValue(GetGridName(), results.GridData);
        }

        /// <summary>Conditions of the applet's own choices, searched with the bound criteria (none here).</summary>
        protected virtual Welririx.Core.Data.DBOperativeCollection GetInitialOperatives() { return null; }
    }
}

namespace Welririx.AssetManagement
{
    public class AssetLookupApplet : Welririx.Search.SearchApplet
    {
        private const string m_STATE_ASSETTYPE = "ASSETTYPE";
        protected override string PageUrl { get { return "~/Stubs/AssetLookup.ascx"; } }
        public string ResultsControlPrefix { get; set; }
        public string CriteriaControlPrefix { get; set; }

        /// <summary>Offers the asset types as "moniker/type code" in SearchCombo_ddbAssetType.</summary>
        public Result InitialLoadExternal(bool initial)
        {
            var box = FindControl<DropDownBox>("SearchCombo_ddbAssetType");
            if (box != null && box.Items.Count == 0)
                foreach (IAssetType t in BaseClassUtil.GetAssetTypes())
                    box.AddItem(new DropDownItem { Text = t.Description, Value = t.ComponentMoniker + "/" + t.AssetType });
            return initial ? InitialLoad() : Result.Success;
        }

        public Result SwapContentForAssetType(string value) { SaveStateValue(m_STATE_ASSETTYPE, value); return Result.Success; }

        /// <summary>The asset type chosen ("moniker/type code": posted, else swapped in) limits the search to its assets.</summary>
        protected override Welririx.Core.Data.DBOperativeCollection GetInitialOperatives()
        {
            string type = VContext.ControlValues.Keys.Cast<string>().Where(k => k.EndsWith("SearchCombo_ddbAssetType")).Select(k => VContext.ControlValues[k] as string)
                .FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? GetStateValue<string>(m_STATE_ASSETTYPE);
            var ops = new Welririx.Core.Data.DBOperativeCollection();
            if (type != null) ops.Add(new IDOperativeByCommonID("AssetManagement", "Asset.AssetType", ComparisonOperator.Equal, Converter.CastToInt(type.Substring(type.LastIndexOf('/') + 1))));
            return ops;
        }

        public void SaveStateExternal() { SaveStateSettings(false); }

        /// <summary>Without a chosen asset type, the system (roadway) type is searched.</summary>
        public Result SetDefaultRoadwayAssetCriteria()
        {
            if (GetStateValue(m_STATE_ASSETTYPE) != null) return Result.Success;
            IAssetType roadway = BaseClassUtil.GetAssetTypes().FirstOrDefault(t => t.IsSystemType());
            return roadway == null ? Result.Error("No system asset type") : SwapContentForAssetType(roadway.ComponentMoniker + "/" + roadway.AssetType);
        }
    }

    /// <summary>The applet of an asset control with a chosen asset type: the search conditions of those assets.</summary>
    public class AssetControl_AssetApplet : ContainedVisualApplet
    {
        public int AssetType { get; set; }

        /// <summary>
        /// Under an associated-properties path: their asset is of the type; under a record's own
        /// path: its address is one of the addresses of assets of the type.
        /// </summary>
        public override Result GetSearchParams(System.Collections.IDictionaryEnumerator values, string family, string path, object selects, Welririx.Core.Data.DBOperativeCollection operatives, object unions, bool required = false)
        {
            if (path.EndsWith(".AssociatedProperties"))
            {
                operatives.Add(new IDOperativeByCommonID(family, path + ".Asset.AssetType", ComparisonOperator.Equal, AssetType));
                return Result.Success;
            }
            var where = new Welririx.Core.Data.DBOperativeCollection();
            where.Add(new IDOperativeByCommonID("AssetManagement", "Asset.AssetType", ComparisonOperator.Equal, AssetType));
            var addresses = Welririx.Core.Data.DataProvider.Default.Search("Welririx.AssetManagement.Asset", where, null, null, false)
                .Rows.Cast<System.Data.DataRow>().Select(r => r["AddressKey"]).Where(k => !(k is System.DBNull)).ToList();
            operatives.Add(new IDOperativeByCommonID(family, path + ".Address.AddressKey", ComparisonOperator.OneOf, addresses));
            return Result.Success;
        }
    }

    public class LookupServiceInspApplet : Welririx.Search.SearchApplet
    {
        protected override string PageUrl { get { return "~/Stubs/InspectionLookup.ascx"; } }

        /// <summary>
        /// Loads the view where the host moved its criteria (the group box's children) and grid.
        /// The host's page moves them there again on later requests.
        /// </summary>
        public Result InitialLoadExternal()
        {
            System.Web.UI.Control grid = FindControl("gridSearchResults"), criteria = FindControl("ebAssetID");
            if (grid != null && criteria != null && Page.Applet != this)
            {
                Page.Applet.MovedControls.RemoveAll(m => m.Item1 == PageUrl);
                Page.Applet.MovedControls.Add(System.Tuple.Create(PageUrl, "gbInspectionCriteria", criteria.Parent.ID, true, System.Web.UI.ClientIDMode.Inherit));
                Page.Applet.MovedControls.Add(System.Tuple.Create(PageUrl, grid.ID, grid.Parent.ID, false, grid.ClientID == grid.ID ? System.Web.UI.ClientIDMode.Static : System.Web.UI.ClientIDMode.Inherit));
            }
            return InitialLoad();
        }

        public Result InitViewExternal(IAssetType type) { SaveStateValue("ASSETTYPE", type.AssetType); return Result.Success; }
    }
}
