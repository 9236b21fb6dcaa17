/*
 * Opens the main map window and runs its searches. The InitView overloads store a drawer id, a
 * drawer item id, the initial components and a parent applet in applet state, then open the map
 * page. On load, a map page checks the user's map license before normal loading continues. The
 * search handlers turn the quick-search, advanced, GIS-layer or current-extent criteria into
 * marker requests for the map. The last search context is kept in state so that a later
 * "AdvancedSearch" click can run as a GIS query. CleanUpStateSettings clears these state keys.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Applet;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.AssetManagement;
using System.Data;
using Welririx.IntegratedLinearReferencing;
using Welririx.GIS;
using Welririx.UI.Web.MapServiceHelpers;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Web.Hosting;
using System.Drawing.Imaging;
using Welririx.Core.AppStartup;
using Welririx.GISLib;
using Welririx.Authentication.SecurityService;
using System.Xml.Serialization;
namespace Welririx.GIS
{
    public partial class MainMapApplet : ChildVisualApplet
    {
        #region Constants

        /// <summary>
        /// Keys for values this applet keeps in its state store; CleanUpStateSettings clears the
        /// ones listed there.
        /// </summary>
        private const string m_STATE_MAPINITCOMPS = "INITCOMPS";
        private const string m_STATE_MAPDRAWERID = "MAPDRAWERID";
        private const string m_STATE_MAPDRAWERITEMID = "MAPDRAWERITEMID";
        private const string m_STATE_MAPPARENTAPPLET = "MAPPARENTAPPLET";
        private const string m_STATE_QUICKSEARCHCONT = "MAPQUICKSEARCHCONTROLS";
        private const string m_STATE_SEARCHAPPLETHANDLER = "ADVANCEDSEARCHHANDLER";
        private const string m_STATE_LASTSEARCHCONTEXT = "LASTSEARCHCONTEXT";
        private const string m_STATE_SPATIALRESULTS = "SPATIALRESULTS";
        private const string m_STATE_TABPANEID = "TABPANECLIENTID";
        private const string m_STATE_VALIDLAYERID = "VALIDLAYERSEARCH";
        private const string m_AssetInspectionTypeCodeControl = "acQuickSearchAssetInspectiontypecodeEB";
        private const string _assetControlQuickSearchPrefix = "acQuickSearch";
        private const string QuickSearchTypeCode = "acQuickSearchtypecodeEB";
        private const string m_GISSearchPrimaryColumn = "GISSEARCHPRIMARYCOLUMN";
        private const string MainMapPageName = "MainMap.aspx";

        #endregion

        #region Fields

        /// <summary>
        /// Holds the preferences after first use so they are built from the user's preference data
        /// only once per applet instance.
        /// </summary>
        private GISPreferences _gisPref;

        #endregion

        #region Properties

        protected override string PageUrl
        {
            get
            {
                // Built from PagePath, so the map page is opened relative to the applet's own page
                // folder; ShowMainMapView opens this URL.
                return PagePath + "/" + MainMapPageName;
            }
        }

        protected override string PreferencesPageName
        {
            get
            {
                return MainMapApplet.MainMapPageName;
            }
        }

        /// <summary>
        /// Returns GIS-related user preferences saved to the server
        /// </summary>
        private GISPreferences GISPreferences
        {
            get
            {
                // Built on first read from CurrentUser.Preferences and then cached in the field.
                // ItemSelected saves changes back through SavePreferences.
                return this._gisPref ?? (this._gisPref = new GISPreferences(this.CurrentUser.Preferences));
            }
        }

        private Dictionary<int, MapFeature> SpatialResults
        {
            get
            {
                // Read from applet state, so results kept here are available across requests that
                // use the same state.
                Dictionary<int, MapFeature> results = GetStateValue<Dictionary<int, MapFeature>>(m_STATE_SPATIALRESULTS);
                // On first access an empty dictionary is stored in state, so callers never get
                // null.
                if (results == null)
                {
                    results = new Dictionary<int, MapFeature>();
                    SaveStateValue(m_STATE_SPATIALRESULTS, results);
                }
                return results;
            }
        }

        /// <summary>
        /// If derived class want to have their results display upon
        /// applet loading.
        /// 
        /// By default is false, since we are using the GetData to
        /// only return specific data from server, instead of
        /// Load(), which will return all Asset/Agency records from server
        /// when no condition is given.
        /// </summary>
        protected virtual Boolean AllowInitialMyQueryLoad
        {
            get { return false; }
        }

        /// <summary>
        /// WARNING: DO NOT USE THIS PROPERTY.
        /// This property is here for TEMPORARY reasons.
        /// Its future is in doubt.
        /// </summary>
        public bool IsMapPage
        {
            get
            {
                // True for the map page itself and for two other view pages; InitialLoad runs the
                // license check and map-page loading only when this holds.
                return this.Page.ViewPage == "NewView.aspx" || this.Page.ViewPage == MainMapPageName || this.Page.ViewPage == "Browser.aspx";
            }
        }

        protected virtual bool SetTitleFromMapConfig
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Overridden Methods

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            // Validation is switched off before the base defaults run.
            this.PageValidationMode = PageValidationMode.None;
            result += base.SetDefaultValues();
            return result;
        }

        protected override void CleanUpStateSettings()
        {
            this.ClearStateValue(m_STATE_MAPINITCOMPS);
            this.ClearStateValue(m_STATE_MAPDRAWERID);
            this.ClearStateValue(m_STATE_MAPDRAWERITEMID);
            this.ClearStateValue(m_STATE_MAPPARENTAPPLET);
            this.ClearStateValue(m_STATE_QUICKSEARCHCONT);
            this.ClearStateValue(m_STATE_SEARCHAPPLETHANDLER);
            this.ClearStateValue(m_STATE_LASTSEARCHCONTEXT);
            this.ClearStateValue(m_STATE_TABPANEID);
            this.ClearStateValue(m_STATE_SPATIALRESULTS);
            this.ClearStateValue(m_STATE_VALIDLAYERID);
            base.CleanUpStateSettings();
        }

        #endregion

        #region Public Event Handlers

        public override Result InitView()
        {
            // Opens the map with no drawer, no parent and an empty component list.
            return InitView(null, null, new List<IComponent>(), null);
        }

        public Result InitView(string p_sMapDrawerID, string p_sMapDrawerItemID, IList<IComponent> p_oInitComps)
        {
            return this.InitView(p_sMapDrawerID, p_sMapDrawerItemID, p_oInitComps, null);
        }

        public Result InitView(string p_sMapDrawerID, string p_sMapDrawerItemID, IList<IComponent> p_oInitComps, VisualApplet p_oParentApplet)
        {
            // The four values are saved to state before the window is opened. The other InitView
            // overloads all end up here.
            this.SaveStateValue(m_STATE_MAPDRAWERID, p_sMapDrawerID);
            this.SaveStateValue(m_STATE_MAPDRAWERITEMID, p_sMapDrawerItemID);
            this.SaveStateValue(m_STATE_MAPINITCOMPS, p_oInitComps);
            this.SaveStateValue(m_STATE_MAPPARENTAPPLET, p_oParentApplet);

            return this.ShowMainMapView();
        }

        protected virtual Result ShowMainMapView()
        {
            // Opens the map page as a single 1024 by 804 window. Derived classes can override this
            // to show the map some other way.
            return OpenWindow(PageUrl, 1024, 804, WindowOptions.SingleWindow);
        }

        public Result InitView(string p_sMapID, IList<IComponent> p_oInitComps)
        {
            Result result = Result.Success;
            string p_sMapDrawerID = "";
            string p_sMapDrawerItemID = "";
            // SplitMapID throws an ArgumentException for a malformed id, and this overload does
            // not catch it.
            this.SplitMapID(p_sMapID, out p_sMapDrawerID, out p_sMapDrawerItemID);
            result += this.InitView(p_sMapDrawerID, p_sMapDrawerItemID, p_oInitComps, null);
            return result;
        }

        public Result InitView(DataSet ds, String Moniker)
        {
            Result result = Result.Success;

            List<IComponent> results = new List<IComponent>();

            if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
            {
                // Only the first table is read. The first column of each row is taken as the
                // primary key of a component of the given moniker.
                DataTable dt = ds.Tables[0];

                if (dt.Rows != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        object Key = dr[0];

                        IComponent cmpt = this.NewComponent(Moniker, this.CurrentUser);
                        cmpt.PrimaryKey = Key;

                        // Load results are added up, but each component is added to the list even
                        // when its load fails.
                        result += cmpt.LoadByKey();

                        results.Add(cmpt);
                    }
                }
            }

            result += this.InitView(null, null, results, null);

            return result;
        }

        /// <summary>
        /// Splits a map id of the form "drawerId:drawerItemId" into its two parts.
        /// </summary>
        private void SplitMapID(string p_sMapID, out string p_sMapDrawerID, out string p_sMapDrawerItemID)
        {
            // A null id is treated as empty. Example: "12:7" gives drawer "12" and item "7", while
            // "12", "" and "1:2:3" do not have exactly two parts and throw.
            string[] l_astrParts = (p_sMapID ?? string.Empty).Split(':');
            if (l_astrParts.Length != 2)
                throw new ArgumentException("Map id must be drawerId:drawerItemId: " + p_sMapID);
            p_sMapDrawerID = l_astrParts[0];
            p_sMapDrawerItemID = l_astrParts[1];
        }

        //Used for DirectMapDrawerCalls
        public Result InitView(string p_sMapID, ArrayList DirectMapDrawerCallItems)
        {
            Result result = Result.Success;
            string p_sMapDrawerID = "";
            string p_sMapDrawerItemID = "";

            try
            {
                // The id is parsed inside a try here. On failure the error goes into the result,
                // both ids stay empty strings, and the map is still initialized with the loaded
                // components.
                this.SplitMapID(p_sMapID, out p_sMapDrawerID, out p_sMapDrawerItemID);
            }
            catch (Exception exp)
            {
                result += new Result(0, ResultSeverity.Error, exp);
            }

            List<IComponent> results = new List<IComponent>();

            if (DirectMapDrawerCallItems != null && DirectMapDrawerCallItems.Count > 0)
            {
                // Each item supplies a moniker and key; every component is created, given the key
                // and loaded before being added.
                foreach (DirectMapDrawerCallItem curr in DirectMapDrawerCallItems)
                {
                    IComponent cmpt = this.NewComponent(curr.Moniker, this.CurrentUser);
                    cmpt.PrimaryKey = curr.Key;

                    result += cmpt.LoadByKey();

                    results.Add(cmpt);
                }
            }
            result += this.InitView(p_sMapDrawerID, p_sMapDrawerItemID, results, null);
            return result;
        }

        public override Result ChangeAssetContainerChild(string id, string apid, string assetTypeCode, string bind, bool clean, params object[] args)
        {

            var parentResult = base.ChangeAssetContainerChild(id, apid, assetTypeCode, bind, clean, args);
            // Extra positioning runs only when the base call succeeded and the control id contains
            // the quick-search prefix.
            if (parentResult.IsSuccess && id.Contains(MainMapApplet._assetControlQuickSearchPrefix))
            {
                string resultDivId = "assetControlChangePosition";
                int type = 0;
                // Inspection quick-search controls get 45 extra pixels. Example: an inspection
                // control whose type code maps to a segment asset gives 83 + 45 = 128px.
                int expandHeightAdditional = id.Contains("AssetInspection") ? 45 : 0;
                int expandHeight = 30 + expandHeightAdditional;

                // A type code that is not an integer leaves the base height of 30, or 75 for an
                // inspection control. Otherwise the asset kind picks 83 (segment), 132 (mainline)
                // or 60 (other).
                if (int.TryParse(assetTypeCode, out type))
                {
                    String assetMoniker = BaseClassUtil.GetAssetMonikerFromTypeCode(type);
                    IComponent cmpt = ServerApplication.NewComponent(assetMoniker, this.CurrentUser);
                    if (cmpt is ISegmentAsset)
                    {
                        expandHeight = 83 + expandHeightAdditional;
                    }
                    else if (cmpt is IMainlineAsset)
                    {
                        expandHeight = 132 + expandHeightAdditional;
                    }
                    else
                    {
                        expandHeight = 60 + expandHeightAdditional;
                    }
                }

                // The first script finds the results div on the client; the second moves it down
                // to the computed top offset.
                Page.AddCommand(new CmdRenderScript(ControlUtils.GetFindControlScript(resultDivId, resultDivId)));
                Page.AddCommand(new CmdRenderScript(string.Format("{0}.style.top = '{1}px';", resultDivId, expandHeight)));
            }

            return parentResult;
        }

        protected override Result InitialLoad()
        {
            Result r = Result.Success;

            if (this.IsMapPage)
            {
                // An unlicensed user gets a message box whose callback closes the view. The early
                // return means base.InitialLoad is not run in that case.
                if (!Map.HasLicense(UserSecurityService.CurrentUser))
                {
                    return OpenMessageBox(LoadLocalString("NotLicensed"), new EventDelegate(CloseNoLicense));
                }
                else
                {
                    r = this.InitialLoadMapPage();
                }
            }

            // On a licensed map page the map-page result and the base result are combined; on
            // other pages only base loading runs.
            r += base.InitialLoad();
            return r;
        }

        public Result CloseNoLicense(params object[] vals)
        {
            return base.CloseView();
        }

        public Result OnSelectSearchType()
        {
            Result result = Result.Success;

            string search = (string)this.GetControlValueContaining("ddbCommonItems");
            // The two search-type dropdowns exclude each other: choosing from one resets the other
            // to "Blank".
            result = this.SetControlValueContaining("ddbOtherRecords", "Blank");
            result += this.ItemSelected(search);

            return result;
        }

        public Result OnSelectSearchTypeOther()
        {
            Result result = Result.Success;
            string search = (string)this.GetControlValueContaining("ddbOtherRecords");
            // Mirror of OnSelectSearchType: the common-items dropdown is reset to "Blank".
            result = this.SetControlValueContaining("ddbCommonItems", "Blank");
            result += this.ItemSelected(search);

            return result;
        }

        private Result ItemSelected(string selectedItem)
        {
            Result result = Result.Success;

            // Every child applet from a previous search type is removed first. ToList takes a
            // copy, so the removals do not run while ChildDelegates itself is being enumerated.
            this.ChildDelegates.Cast<VisualDelegate>().ToList().ForEach(d => this.RemoveChild(d.AppletID));

            result += this.ProcessSelectedSearchType(selectedItem);

            // The preference is written only after a successful switch and only when the value
            // changed, which avoids a save on reselection.
            if (result.IsSuccess && this.GISPreferences.LastSearchType != selectedItem)
            {
                this.GISPreferences.LastSearchType = selectedItem;
                this.GISPreferences.SavePreferences(this.CurrentUser.Preferences, this.CurrentUser);
            }

            return result;
        }

        public Result OnSearchClick(string searchType)
        {
            Result retVal = Result.Success;
            // Validation runs first. A null search type or a failed validation returns here,
            // before GetSearchTypeContext, which would throw on null.
            retVal = this.ValidateSearchAction(searchType);

            if (searchType == null || retVal.HasFailed)
                return retVal;

            DBOperativeCollection wheres = null;

            SearchContext context = GetSearchTypeContext(searchType);
            // An unrecognized text maps to Unknown and reaches the default branch, which throws.
            switch (context)
            {
                case SearchContext.Simple:
                    wheres = GatherQuickSearchOperatives();
                    string mapControl = "mapMain";
                    this.Page.AddCommand(new CmdRenderScript(ControlUtils.GetFindControlScript(mapControl, mapControl)));
                    // The map control is located with a client script first, because the next
                    // script calls it to hide the results panel before the simple search fills the
                    // map.
                    this.Page.AddCommand(new CmdRenderScript("cview.document.getElementById('mapMain').obj.hideResultsPanel();"));
                    retVal += PerformSimpleSearchToMap(wheres);
                    break;

                case SearchContext.Advanced:
                    wheres = GatherQuickSearchOperatives();
                    retVal += ShowAdvancedSearchControl(false, false, wheres);
                    break;

                case SearchContext.AdvancedSearch:
                    retVal += OnPerformSearch();
                    break;

                case SearchContext.AdvancedGISSearch:
                    retVal += OnPerformGISSearch();
                    if (!retVal.IsSuccess)
                    {
                        // A failed GIS query replaces the combined result with the message-box
                        // result, and the failure text is shown to the user.
                        retVal = this.OpenMessageBox(this.LoadLocalString("QueryProblem") + ": " + retVal.Message, CmdShowMessageBox.MessageBoxType.Error);
                    }
                    break;

                case SearchContext.GIS:
                    retVal += ShowGISSearchControl();
                    break;

                case SearchContext.Extent:
                    retVal += this.SearchWithinCurrentExtent();
                    break;

                default:
                    throw new ArgumentException("Invalid search type supplied.  " + searchType);
            }

            return retVal;
        }

        private Result SearchWithinCurrentExtent()
        {
            Result retVal = Result.Success;
            // Passing true is expected to return the moniker of a searchable layer; an empty value
            // means there is nothing to search, and success is returned.
            string searchType = GetSelectedSearchType(true);

            //If we don't have a valid layer to search, we won't search
            if (string.IsNullOrWhiteSpace(searchType))
                return retVal;

            IComponent comp = ServerApplication.NewComponent(searchType, this.CurrentUser);
            IGISComponent gisComp = comp as IGISComponent;

            List<MarkerRequest> markerRequests = new List<MarkerRequest>();
            MapApplication app = new MapApplication(this.CurrentUser);
            MapState state = this.GetControlValue("mapMain") as MapState;

            // Old markers are cleared before the state is given to the MapApplication, so only
            // this search's results are drawn.
            state.Markers.Clear();
            app.State = state;

            String[] locatingProperties = MapUtils.GetSelfLocatingProperties(comp);

            // A component with no self-locating properties still gets one pass through the loop.
            // The null entry makes that pass search the component's own GIS codes.
            if (locatingProperties.Length == 0)
                locatingProperties = new string[] { null };

            object assetTypeCode = this.GetControlValueContaining("SearchEdit_" + QuickSearchTypeCode);

            // For configured agency assets the selected quick-search asset type code is set on the
            // component. The search is then narrowed to that asset type.
            if (MapApplication.IsConfiguredAsset(comp) && (searchType.EndsWith("AgencyAsset")))
            {
                comp.SetProperty("AssetType.AssetType", assetTypeCode);
            }

            foreach (string locatingProperty in locatingProperties)
            {
                List<MapFeature> features;
                // Finds features inside the extent of the current map request for this locating
                // property. The first failure stops the loop.
                retVal += app.GetNearbyFeaturesForLocatingProperty(state.Event.Request.Extent, comp, locatingProperty, out features);

                if (!retVal.IsSuccess)
                    break;

                var gisCodes = MapFeature.GetLinkKeys(features);

                var compUsesDataset = app.HasDataset(comp.MonikerName);

                if (gisCodes.Count > 0)
                {
                    DBOperativeCollection where = GatherQuickSearchOperatives();

                    // A null, empty or "__this__" property means the component's own primary key
                    // is matched against the feature link keys.
                    bool searchSelfGISCodes = !MapUtils.HasValue(locatingProperty) || locatingProperty == "__this__";

                    if (!searchSelfGISCodes)
                    {
                        string locatingPropertyPath = app.GetLocatingProperty(locatingProperty);
                        IComponent locatingComp = (IComponent)comp.GetProperty(locatingPropertyPath);
                        String locatingPropertyMoniker = locatingComp.MonikerName;
                        // The locating component's first primary-key column supplies the CommonID
                        // that the link keys are compared with.
                        string locatingPropertyCommonId = locatingComp.GetTheSchemaTable().Columns.GetByName(locatingComp.GetTheSchemaTable().PrimaryKeyColl[0]).CommonID;
                        string assetPathPrefix = "";

                        // For configured assets located through a Welririx.Property component the
                        // path goes through "Asset.". Example: locating path "Parcel" and key
                        // CommonID "ID" give "<Comp>.Asset.Parcel.ID".
                        if (MapApplication.IsConfiguredAsset(comp) && locatingPropertyMoniker.StartsWith("Welririx.Property."))
                        {
                            assetPathPrefix = "Asset.";
                        }

                        where.Add(new IDOperativeByCommonID(Moniker.GetFamilyName(comp.MonikerName), Moniker.GetCompName(comp.MonikerName) + "." + assetPathPrefix + locatingPropertyPath + "." + locatingPropertyCommonId, ComparisonOperator.OneOf, gisCodes));
                    }
                    else
                    {
                        where.Add(new IDOperativeByCommonID(Moniker.GetFamilyName(comp.MonikerName), Moniker.GetCompName(comp.MonikerName) + "." + comp.GetTheSchemaTable().Columns.GetByName(comp.GetTheSchemaTable().PrimaryKeyColl[0]).CommonID, ComparisonOperator.OneOf, gisCodes));
                    }

                    try
                    {
                        // Results from every locating property are gathered into one list of
                        // marker requests.
                        var markerRequestsLocal = this.ExecuteSimpleSearchForCriteria(comp.MonikerName, where);
                        markerRequests.AddRange(markerRequestsLocal);

                        if (compUsesDataset)
                        {
                            // When the component uses a dataset and its own GIS codes already
                            // produced results, no further locating properties are searched.
                            if (searchSelfGISCodes && markerRequestsLocal.Count > 0)
                            {
                                break;
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        // A failed query is added to the result; the loop ends at the next
                        // locating property, and the error stops markers from being drawn.
                        retVal += new Result(0, ResultSeverity.Error, exp);
                    }
                }
            }

            // Markers are drawn only if nothing failed. With no markers, a notification is shown
            // only for a warning-or-worse result that carries a message; otherwise nothing is
            // shown.
            if (retVal.IsSuccess)
            {
                if (markerRequests.Count > 0)
                {
                    retVal += this.InitializeMapControlState(app, markerRequests);
                }
                else if (retVal.Severity >= ResultSeverity.Warning && !string.IsNullOrEmpty(retVal.Message))
                {
                    this.ShowMapNotification(retVal.Message);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Converts the given search type test into a SearchContext
        /// </summary>
        /// <param name="searchType">Text for the search type - "Simple", "Advanced",
        /// "AdvancedSearch", "GIS" or "Extent"</param>
        private SearchContext GetSearchTypeContext(string searchType)
        {
            SearchContext retVal = SearchContext.Unknown;

            // Matching is case-insensitive. Example: "extent" and "Extent" both give Extent, and
            // any other text gives Unknown.
            switch (searchType.ToUpper())
            {
                case "SIMPLE":
                    retVal = SearchContext.Simple;
                    break;

                case "ADVANCED":
                    retVal = SearchContext.Advanced;
                    break;

                case "ADVANCEDSEARCH":
                    // The previous context is read before this call overwrites it. After the GIS
                    // form was shown, the same "AdvancedSearch" action therefore runs the GIS
                    // search.
                    SearchContext lastContext = this.LastSearchTypeContext();
                    if (lastContext == SearchContext.GIS || lastContext == SearchContext.AdvancedGISSearch)
                    {
                        retVal = SearchContext.AdvancedGISSearch;
                    }
                    else
                    {
                        retVal = SearchContext.AdvancedSearch;
                    }
                    break;

                case "GIS":
                    retVal = SearchContext.GIS;
                    break;

                case "EXTENT":
                    retVal = SearchContext.Extent;
                    break;
            }

            // The result is stored even when it is Unknown, so an unrecognized type also resets
            // the remembered context.
            this.SaveStateValue(m_STATE_LASTSEARCHCONTEXT, retVal);
            return retVal;
        }

        /// <summary>
        /// Find the last search type performed, or Unknown if one hasn't been done
        /// </summary>
        private SearchContext LastSearchTypeContext()
        {
            // Unknown is returned when nothing has been stored, which happens before the first
            // search or after state cleanup.
            if (this.GetStateValue(m_STATE_LASTSEARCHCONTEXT) != null)
            {
                return GetStateValue<SearchContext>(m_STATE_LASTSEARCHCONTEXT);
            }

            return SearchContext.Unknown;
        }

        private Result ShowGISSearchControl()
        {
            Result r = Result.Success;

            AdvancedSearchForm sc = new AdvancedSearchForm();

            sc.Criteria = this.Page.LoadControl(this.PagePath + "/Search/AdvancedCriteriaGIS.ascx");
            sc.Results = this.Page.LoadControl(this.PagePath + "/Search/ResultsGridGIS.ascx");

            MapState state = this.GetControlValue("mapMain") as MapState;

            // The criteria control must contain the layers dropdown; without it an exception is
            // thrown.
            DropDownBox ddb = sc.Criteria.FindControl("ddbGISSearchLayers") as DropDownBox;
            if (ddb == null)
            {
                throw new Exception("Unable to find the layers list");
            }

            // A blank entry is added and selected first, so no layer is chosen until the user
            // picks one.
            DropDownItem blank = new DropDownItem() { Text = "", Value = "" };
            ddb.AddItem(blank);
            ddb.SelectedItem = blank.Value;

            MapApplication ma = new MapApplication(this.CurrentUser);

            XmlNode cfgHelp = ma.MapService.GetConfigHelp();
            if (cfgHelp != null)
            {
                XmlNode datasets = cfgHelp.SelectSingleNode("./DATASETS");

                // Only feature and overlay layers of the current map state are offered.
                var overlayLayers = state.Layers.Where(l => (l.IsFeature || l.IsOverlay)).ToList();

                if (datasets != null)
                {
                    foreach (MapLayer mL in overlayLayers)
                    {
                        // Exact name match first. Failing that, a dataset whose name ends with ":"
                        // plus the layer name is used, so layer "ROADS" matches dataset
                        // "owner:ROADS".
                        XmlNode xmlDataset = datasets.SelectSingleNode(string.Format("./DATASET[@name='{0}']", mL.Name));

                        //search through cases like [username]:ROADS
                        if (xmlDataset == null)
                        {
                            foreach (XmlElement child in datasets.ChildNodes)
                            {
                                string layerName = child.Attributes["name"].Value;

                                if (layerName.EndsWith(":" + mL.Name))
                                {
                                    xmlDataset = child;
                                    break;
                                }
                            }
                        }

                        // A layer is listed only if its dataset declares a non-blank "allfields"
                        // list. The item shows the layer's Dataset text, while its value is the
                        // full dataset name that OnSelectLayerType looks up.
                        if (xmlDataset != null && !string.IsNullOrWhiteSpace(xmlDataset.Attributes["allfields"]?.Value))
                        {
                            DropDownItem item = new DropDownItem() { Text = mL.Dataset, Value = xmlDataset.Attributes["name"].Value };
                            ddb.AddItem(item);
                        }
                    }
                }
            }

            // The GIS form goes into the tab pane and the results panel is hidden until a search
            // runs.
            this.PopulateTabPaneWithSearchForm(false, sc);
            this.ShowResultsPanel(false);

            return r;
        }

        public Result OnSelectLayerType()
        {
            Result result = Result.Success;
            string ddbAttrib = this.GetDecoratedName("ddbGISSearchAttribute");
            string selectedLayer = this.GetControlValueContaining<string>("ddbGISSearchLayers");
            // Changing the layer clears both filter boxes and the attribute dropdown, so the
            // filters cannot keep fields from another layer.
            this.SetControlValueContaining("ebFullGISFilter", "");
            this.SetControlValueContaining("ebSingleFilterPredicate", "");

            result = this.Page.AddCommand(new CmdClearDropDownBox(ddbAttrib));

            if (!string.IsNullOrWhiteSpace(selectedLayer))
            {
                MapApplication ma = new MapApplication(this.CurrentUser);
                XmlNode cfgHelp = ma.MapService.GetConfigHelp();
                XmlNode datasetsNode = cfgHelp.SelectSingleNode("./DATASETS");
                // The lookup is by exact dataset name, which matches the value
                // ShowGISSearchControl stored for the item.
                XmlNode xmlDataset = datasetsNode == null ? null : datasetsNode.ChildNodes.OfType<XmlElement>().FirstOrDefault(n => n.GetAttribute("name") == selectedLayer);

                if (xmlDataset != null && xmlDataset.Attributes["allfields"] != null)
                {
                    // The valid-layer flag records whether the chosen layer has field metadata. A
                    // blank selection leaves the previous flag unchanged.
                    this.SaveStateValue(m_STATE_VALIDLAYERID, true);

                    string[] attribs = xmlDataset.Attributes["allfields"].Value.Split(',');
                    List<string> attribList = attribs.ToList();
                    // Fields are sorted before being added. Example: "NAME,CODE,ID" is listed as
                    // CODE, ID, NAME.
                    attribList.Sort();

                    foreach (string attrib in attribList)
                    {
                        this.Page.AddCommand(new CmdAddDropDownSelection(ddbAttrib, attrib, attrib));
                    }
                }
                else
                    this.SaveStateValue(m_STATE_VALIDLAYERID, false);
            }

            return result;
        }

        public Result OnGISAddFilter()
        {
            string newFilter = string.Empty;
            string prefix = this.LoadLocalString("ANDQUERY");

            string curFullString = GetControlValContaining<string>("ebFullGISFilter");
            // The localized AND word is placed before the new clause only when a filter already
            // exists.
            if (!string.IsNullOrWhiteSpace(curFullString))
            {
                newFilter = newFilter + " " + prefix + " ";
            }

            // Example: existing "ROAD = 1" with attribute NAME, operation "=" and predicate "Main"
            // gives "ROAD = 1 <ANDQUERY text> NAME = Main".
            newFilter = newFilter + this.GetControlValContaining<string>("ddbGISSearchAttribute") + " " +
                this.GetControlValContaining<string>("ddbGISSearchOperation") + " " +
                this.GetControlValContaining<string>("ebSingleFilterPredicate");

            return this.SetControlValueContaining("ebFullGISFilter", curFullString + newFilter);
        }

        private Result PerformSimpleSearchToMap(DBOperativeCollection wheres)
        {
            Result r = Result.Success;

            // Empty criteria show the "nocriteria" notification and run no query.
            if (wheres != null && wheres.Count > 0)
            {
                // Passing false, unlike the extent search, which asks for a searchable layer.
                string searchType = this.GetSelectedSearchType(false);

                List<MarkerRequest> markerRequests;
                markerRequests = this.ExecuteSimpleSearchForCriteria(searchType, wheres);

                if (markerRequests.Count > 0)
                {
                    string mapControl = "mapMain";
                    this.Page.AddCommand(new CmdRenderScript(ControlUtils.GetFindControlScript(mapControl, mapControl)));
                    // The map is switched to its contents tab before the markers are drawn; a
                    // search with no matches shows "noresults" instead.
                    this.Page.AddCommand(new CmdRenderScript("cview.document.getElementById('mapMain').obj.switchToContentsTab();"));
                    r = this.UpdateMapWithItems(markerRequests, true);
                }
                else
                    this.ShowMapNotification("noresults");
            }
            else
                this.ShowMapNotification("nocriteria");

            return r;
        }

        #endregion
    }
}
