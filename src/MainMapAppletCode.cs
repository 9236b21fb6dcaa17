/*
 * Builds an asset inspection lookup inside the map applet's search, plus helpers for map query
 * lists and network asset type selection. CreateAssetInspectionLookupApplet drives the flow: it
 * preloads criteria and results views through two temporary swap commands, resolves the inspection
 * lookup applet from the selected asset type, loads that applet's page control, and moves its
 * inputs and grid into the preloaded views. It then runs the applet's initial load, applies
 * network formatting and values from the initial operatives, and removes the temporary commands.
 * AdvancedSearchForm carries the criteria and results containers and the handler applet between
 * these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Application;
using Welririx.AssetManagement.Utility;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Component;
using Welririx.Core.Data;
using Welririx.Core.Extensions;
using Welririx.Core.Instrumentation;
using Welririx.GIS.OMS;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Page = Welririx.UI.Web.Controls.Page;
using SearchUIService = Welririx.Search.Service.SearchUIService;

namespace Welririx.GIS {
	public partial class MainMapApplet : ChildVisualApplet {

        /// <summary>
        /// Read-only view of one map query the user may see, with whether it starts switched on;
        /// instances come only from GetMyQueryList.
        /// </summary>
        private class MyWelririxMapQuery
        {
            public int ID { get; private set; }
            public string DisplayName { get; private set; }
            public string Description { get; private set; }
            public bool ShowOnLoad { get; private set; }
            public bool ShowDetailsLink { get; private set; }
            public bool AllowDateFilter { get; private set; }

            private MyWelririxMapQuery()
            {

            }

            /// <summary>
            /// Loads every key in ShowTurnedOn, then every key in ShowTurnedOff, marking the first
            /// group ShowOnLoad. Keys that fail to load are skipped silently. A query is kept when
            /// its access id is 1 or the user has that access. A key present in both lists yields
            /// two entries.
            /// </summary>
            public static List<MyWelririxMapQuery> GetMyQueryList(IAccessUser currentUser, GISPreferences pref)
            {
                List<MyWelririxMapQuery> retval = new List<MyWelririxMapQuery>();

                Result loadResult = Result.Success;
                foreach (int mapQueryKey in pref.ShowTurnedOn)
                {
                    IMapQuery query = ServerApplication.NewComponent<IMapQuery>();
                    query.MapQueryKey = mapQueryKey;
                    loadResult = query.LoadByKey();
                    if (loadResult.IsSuccess)
                    {
                        if (query.AccessItem.AccessId == 1 || currentUser.HasAccess(query.AccessItem.AccessId))
                        {
                            retval.Add(new MyWelririxMapQuery() { ID = query.MapQueryKey, DisplayName = query.Name, Description = query.Description, ShowOnLoad = true, AllowDateFilter = query.AllowsDateFiltering, ShowDetailsLink = query.QueryType == QueryType.AssetQuery });
                        }
                    }
                }

                foreach (int mapQueryKey in pref.ShowTurnedOff)
                {
                    IMapQuery query = ServerApplication.NewComponent<IMapQuery>();
                    query.MapQueryKey = mapQueryKey;
                    loadResult = query.LoadByKey();
                    if (loadResult.IsSuccess)
                    {
                        if (query.AccessItem.AccessId == 1 || currentUser.HasAccess(query.AccessItem.AccessId))
                        {
                            retval.Add(new MyWelririxMapQuery() { ID = query.MapQueryKey, DisplayName = query.Name, Description = query.Description, ShowOnLoad = false, AllowDateFilter = query.AllowsDateFiltering, ShowDetailsLink = query.QueryType == QueryType.AssetQuery });
                        }
                    }
                }

                // OrderBy is stable, so entries with the same upper-cased name keep turned-on
                // before turned-off; comparing upper-cased names makes "abc" and "ABC" sort as
                // equal.
                retval = retval.OrderBy(x => x.DisplayName.ToUpper()).ToList();

                return retval;
            }
        }

        /// <summary>
        /// Only acts when the control is bound to a moniker. At most one branch below runs, since a
        /// code cannot end with both unit suffixes.
        /// </summary>
        private void FormatAssetControlSearchForNetworkAssets(DBOperativeCollection initialOperatives, AssetControl ac) {
            if (!string.IsNullOrWhiteSpace(ac.Bind_Moniker)) {
                IBaseAsset asset = (IBaseAsset) ServerApplication.NewComponent(ac.Bind_Moniker, CurrentUser);
                IAssetType assetType = NewComponent<IAssetType>();
                if (ac.Bind_AssetTypeCode.EndsWith("UnitIDType.AssetType")) {
                    // The matching operative's value is an asset type description, which LoadByID
                    // uses to load the type; a failed load throws through Assert.
                    IDOperative unit1operative = initialOperatives.FirstOrDefault(x => x is IDOperativeByCommonID && ((IDOperativeByCommonID)x).QualifiedCommonID.EndsWith("UnitIDType.Description"));
                    if (unit1operative != null) {
                        assetType.Description = unit1operative.Value.ToString();
                        assetType.LoadByID().Assert("Unable to load the asset type for the unitid1 on the networked asset");
                    }
                }
                if (ac.Bind_AssetTypeCode.EndsWith("UnitID2Type.AssetType")) {
                    IDOperative unit2operative = initialOperatives.FirstOrDefault(x => x is IDOperativeByCommonID && ((IDOperativeByCommonID)x).QualifiedCommonID.EndsWith("UnitID2Type.Description"));
                    if (unit2operative != null) {
                        assetType.Description = unit2operative.Value.ToString();
                        assetType.LoadByID().Assert("Unable to load the asset type for the unitid2 on the networked asset");
                    }
                }
                // Sets the control's type only when a type was loaded (above 1) and the control
                // already offers that type; otherwise the control keeps its current selection.
                if (assetType.AssetType > 1 && ac.GetAssets().Any(t => t.AssetType == assetType.AssetType))
                {
				  ac.AssetTypeValue = assetType.AssetType;
                }
            }
        }

        /// <summary>
        /// The order matters: content must be preloaded before controls are moved into it, and the
        /// applet's initial load runs after its inputs and grid are in place.
        /// </summary>
        private void CreateAssetInspectionLookupApplet(string appletHandler, AdvancedSearchForm searchForm, DBOperativeCollection initialOperatives) {
      Page page = (Page)Page;
        // Both swap commands share the "assetLookup" id but load different views, criteria and
        // results.
        CmdSwapView cmdAssetLookupSwap = new CmdSwapView("assetLookup", PagePath + @"/Search/AdvancedCriteriaAssetInspection.ascx", VContext.Moniker.MonikerName, VContext.InstanceId, false);
        CmdSwapView cmdAssetLookupResultsSwap = new CmdSwapView("assetLookup", PagePath + @"/Search/ResultsGridAssetInspection.ascx", VContext.Moniker.MonikerName, VContext.InstanceId, false);

        cmdAssetLookupSwap.Page = page;
        PreloadAssetInspectionContent(searchForm, cmdAssetLookupSwap, cmdAssetLookupResultsSwap);

        //keep this - all the below is needed to initialize results and criteria and controls
        VisualApplet instanceToCall = AssetInspectionAppletInit(searchForm);
        // PageUrl is a non-public instance property read by reflection; if the applet type lacks
        // it, GetProperty returns null and this line throws.
        string url = (string)instanceToCall.GetType().GetProperty("PageUrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(instanceToCall, null);
        System.Web.UI.Control lookup = page.LoadControl(url);
        InitializeAssetInspectionCriteriaAndResultsPanel(lookup, searchForm, initialOperatives);
        ((LookupServiceInspApplet)instanceToCall).InitialLoadExternal();
        //need to add custom formating
        AssetInspectionPostInitialLoadFormatting(searchForm, initialOperatives);
        //remove preloaded commands
        Page.Commands.Items.Remove(cmdAssetLookupSwap);
        // The swap commands were only needed to build the content; their Content controls stay in
        // searchForm.
        Page.Commands.Items.Remove(cmdAssetLookupResultsSwap);
        //initialize controls for input
        SearchUIService.InitializeControlsForSearching(searchForm.Criteria, initialOperatives);
        SearchUIService.FormatControlsForSearching(searchForm.Results);
      }

        /// <summary>
        /// The resolver passed to the service maps a moniker to this applet's component property,
        /// yielding null when that property is not an IComponent.
        /// </summary>
        private void AddAutoComplete(System.Web.UI.Control ctrl, List<Command> commands = null) {
            new AutoCompleteSetupService(ctrl, moniker =>
                                             GetComponentProperty(moniker) as IComponent);
        }

        /// <summary>
        /// Shared state passed through the inspection setup steps: PreloadAssetInspectionContent
        /// fills Criteria and Results, AssetInspectionAppletInit fills FormHandler.
        /// </summary>
        private class AdvancedSearchForm {
            public System.Web.UI.Control Criteria { get; set; }
            public System.Web.UI.Control Results { get; set; }

            public VisualApplet FormHandler { get; set; }
        }

        private enum SearchContext {
            Simple,
            Advanced,
            AdvancedGISSearch,
            AdvancedSearch,
            GIS,
            Extent,
            Unknown
        }

        private struct SearchHandlerInfo {
            public string Moniker;
            public string Instance;
        }

        /// <summary>
        /// Only the first AssetControl found is switched to network mode and reloaded; every
        /// UserControlContainer reloads its applet content.
        /// </summary>
        private void AssetInspectionPostInitialLoadFormatting(AdvancedSearchForm searchForm, DBOperativeCollection initialOperatives) {
          var ac = (searchForm.Criteria.Controls.Cast<System.Web.UI.Control>().Descendants(c => c.Controls.Cast<System.Web.UI.Control>()).FirstOrDefault(x => x is AssetControl)) as AssetControl;
          if (ac != null) {
            ac.DisplayMode = AssetControlRenderMode.Network;
            ac.LoadAssetContent();
          }
          IEnumerable<System.Web.UI.Control> usercontrols = searchForm.Criteria.Controls.Cast<System.Web.UI.Control>().Descendants(c => c.Controls.Cast<System.Web.UI.Control>()).Where(x => x is UserControlContainer);
          foreach (System.Web.UI.Control userControl in usercontrols) {
            var uc = ((UserControlContainer)userControl);
            uc.LoadAppletContent();
          }
          var boxes = from c in searchForm.Criteria.Controls.Cast<System.Web.UI.Control>().Descendants(c => c.Controls.Cast<System.Web.UI.Control>())
                      where c is EditBox
                      select (EditBox)c;

          foreach (var box in boxes)
          {
            if (!String.IsNullOrEmpty(box.Bind))
            {
              // For each operative, the part of its qualified id from the first dot onward is
              // compared case-insensitively with the end of the box's Bind. Example:
              // "Asset.Street" gives ".Street", which matches the Bind "Inspection.street". When
              // several operatives match, the last one wins.
              initialOperatives.ToList().ForEach(op => {
                if (op is IDOperativeByCommonID && ((IDOperativeByCommonID)op).Value != null && ((IDOperativeByCommonID)op).QualifiedCommonID.Contains(".")) {
                  string trailingValueOfQualifiedId = ((IDOperativeByCommonID)op).QualifiedCommonID.Remove(0, ((IDOperativeByCommonID)op).QualifiedCommonID.IndexOf("."));
                  if (box.Bind.ToLower().EndsWith(trailingValueOfQualifiedId.ToLower()))
                    box.Text = ((IDOperativeByCommonID) op).Value.ToString();
                }
              });
            }
          }
        }

        /// <summary>
        /// The selected asset type code must parse as an int, otherwise int.Parse throws. The
        /// loaded type supplies the moniker of the inspection lookup applet to instantiate.
        /// </summary>
        private VisualApplet AssetInspectionAppletInit(AdvancedSearchForm searchForm) {
            int assetType = int.Parse(GetControlValueContaining(m_AssetInspectionTypeCodeControl).ToString());
            IAssetType assetTypeComponent = NewComponent<IAssetType>();
            assetTypeComponent.AssetType = assetType;
            assetTypeComponent.Load().Assert("Loading asset type");
            string appletMoniker = assetTypeComponent.InspectionLookupAppletMoniker;
            VisualApplet visualApplet;
            VisualApplet.GetAppletInstance(out visualApplet, new VisualContext(VContext.SourceID, Page, VContext.ControlValues,"",appletMoniker, VContext.Data))
                .Assert("Unable to get the asset inspection lookup applet for searching");
            searchForm.FormHandler = visualApplet;
            // Types above 1000 get an extra InitViewExternal call with the loaded type, made only
            // when the applet defines a public method of that name.
            if (assetTypeComponent.AssetType > 1000) {
            var method = visualApplet.GetType().GetMethod("InitViewExternal");
            if (method != null) {
              method.Invoke(visualApplet, new object[] { assetTypeComponent });
            }
          }
            return visualApplet;
        }

        /// <summary>
        /// The commands are registered on the page before preloading, then their preloaded Content
        /// becomes the form's criteria and results containers.
        /// </summary>
        private void PreloadAssetInspectionContent(AdvancedSearchForm searchForm, CmdSwapView cmdAssetLookupSwap, CmdSwapView cmdAssetLookupResultsSwap) {
            Page.AddCommand(cmdAssetLookupSwap);
            Page.AddCommand(cmdAssetLookupResultsSwap);
            cmdAssetLookupSwap.PreloadChildControlsRecursive().Assert("Preload asset inspection criteria");
            cmdAssetLookupResultsSwap.PreloadChildControlsRecursive().Assert("Preload asset inspection results");
            searchForm.Criteria = cmdAssetLookupSwap.Content;
            searchForm.Results = cmdAssetLookupResultsSwap.Content;
        }

        private void InitializeAssetInspectionCriteriaAndResultsPanel(System.Web.UI.Control lookup, AdvancedSearchForm searchForm, DBOperativeCollection initialOperatives) {
      // Search inputs are moved into the "inspectionCriteria" control of the criteria view, which
      // must exist or the Add calls below throw.
      System.Web.UI.Control searchParams = searchForm.Criteria.FindControl("inspectionCriteria");
      System.Web.UI.Control groupBox = lookup.Controls.Cast<System.Web.UI.Control>().Descendants(j => j.Controls.Cast<System.Web.UI.Control>()).FirstOrDefault(x => x is GroupBox);
      if (groupBox != null) {
        // ToList takes a snapshot first, because adding a control to another parent removes it
        // from its old collection, which would otherwise change the collection while it is being
        // enumerated.
        groupBox.Controls.Cast<System.Web.UI.Control>().ToList().ForEach(searchItem => searchParams.Controls.Add(searchItem));
      } else {
        lookup.Controls.Cast<System.Web.UI.Control>().ToList().ForEach(searchItem => searchParams.Controls.Add(searchItem));  
      }
      // First throws when the lookup page has no Grid; the grid is detached from its old parent
      // before being added to the results view.
      Grid gridRes = (Grid)lookup.Controls.Cast<System.Web.UI.Control>().Descendants(k => k.Controls.Cast<System.Web.UI.Control>()).First(x => x is Grid);
      gridRes.Parent.Controls.Remove(gridRes);
      // Fixed 770x285 pixel layout at the top left; the edge-following and growth flags are turned
      // off so the size stays fixed.
      gridRes.Style["top"] = "10px";
      gridRes.Width = System.Web.UI.WebControls.Unit.Pixel(770);
      gridRes.Height = System.Web.UI.WebControls.Unit.Pixel(285);
      gridRes.Style["left"] = "0px";
      gridRes.FollowsRightEdge = false;
      gridRes.FollowsBottomEdge = false;
      gridRes.CanGrow = false;
      searchForm.Results.Controls[0].Controls.Add(gridRes);
      searchForm.Results.ClientIDMode = ClientIDMode.Static;
      // A hidden EditBox named SearchApplet.EditBoxGridName carries the grid's client id alongside
      // the criteria. It is read after the grid is moved so the id reflects its new container.
      EditBox ebResultsGridID = new EditBox();
      ebResultsGridID.Visible = false;
      ebResultsGridID.ID = SearchApplet.EditBoxGridName;
      ebResultsGridID.Text = gridRes.ClientID;
      searchParams.Controls.Add(ebResultsGridID);
    }
  }
}
