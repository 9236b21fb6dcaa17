/*
 * Runs the map applet's searches and turns their results into map markers, overlays and a zoomed
 * extent. A record search goes through SearchUIService, either directly with operatives built from
 * the quick or advanced check boxes, or through a handler SearchApplet kept in applet state. A GIS
 * search queries a layer through MapApplication.CallGetFeatures and writes the features into the
 * gdGISSearchResults grid. It also stores each feature in SpatialResults under a 1-based index
 * that is kept in a hidden grid column named by m_GISSearchPrimaryColumn. Zooming reads the
 * selected grid rows back, so PopulateGISSearchResults must have filled SpatialResults before
 * ZoomResultsForGISSearch runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Xml.Linq;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;

using Welririx.Core.Extensions;
using Welririx.GIS.MarkerProcessing;
using Welririx.Search;
using Welririx.Search.Service;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Page = Welririx.UI.Web.Controls.Page;
using Welririx.Core.ConfigurationNew.Derived.GIS;
using System.Data;

namespace Welririx.GIS
{
    public partial class MainMapApplet : global::Welririx.UI.Web.ChildVisualApplet
    {
        #region Search Methods
        /// <summary>
        /// Performs a search on passed in moniker. Does not display results in grid.
        /// </summary>
        /// <param name="selectedMoniker"></param>
        /// <param name="wheres"></param>
        /// <returns></returns>
        private List<MarkerRequest> ExecuteSimpleSearchForCriteria(string selectedMoniker, DBOperativeCollection wheres)
        {
            // The config is read here only for MaxQueryCount, which caps how many marker requests
            // the loop below returns.
            var dataSetConfig =
                ServerApplication.ConfigContext.GetConfig("MapDrawerDatasets") as MapDrawerDatasetsConfig;

            // Only the first primary key column is selected, qualified as component name plus
            // column common ID. For example, component "Pole" with key common ID "PoleID" selects
            // "Pole.PoleID".
            var selects = new DBOperativeCollection();
            var comp = ServerApplication.NewComponent(selectedMoniker, base.CurrentUser);
            var col = comp.GetTheSchemaTable().Columns.GetByName(comp.GetTheSchemaTable().PrimaryKeyColl[0].ToString());
            selects.Add(new IDOperativeByCommonID(Moniker.GetFamilyName(selectedMoniker),
                                                  Moniker.GetCompName(selectedMoniker) + "." + col.CommonID));
            // This must run before PerformSearch because it may add one more select operative to
            // the same collection.
            CheckAddressJoinWorkaround(selectedMoniker, selects, wheres);
            // SetResultingGridData is false, so the results grid is left untouched and the rows
            // are only read below.
            SearchResults searchRes = SearchUIService.PerformSearch(new RequestContext
            {
                SelectOperatives = selects,
                InitialWhereOperatives = wheres,
                Substitute = true,
                VisualContext = VContext,
                Provider = base.CurrentUser.UsersDefaultProvider,
                SetResultingGridData = false,
                UseDynamicDistinct = true
            });

            DataSetPager results = searchRes.Results;

            List<MarkerRequest> mapItems = new List<MarkerRequest>();

            // get Primary Key array of column
            var theComp = ServerApplication.NewComponent(selectedMoniker, base.CurrentUser);
            // The primary key name is looked up again because result rows are indexed by that
            // column name. If the schema has no key, an empty list is returned.
            var schemaTable = theComp.GetTheSchemaTable();
            if (schemaTable != null && schemaTable.PrimaryKeyColl.Count > 0)
            {
                string primaryColumn = (string)schemaTable.PrimaryKeyColl[0];

                foreach (DataRow item in results.Tables[0].Rows)
                {
                    // A new component is created for each row so that every MarkerRequest holds
                    // its own primary key value.
                    theComp = ServerApplication.NewComponent(selectedMoniker, base.CurrentUser);
                    theComp.PrimaryKey = item[primaryColumn];

                    MarkerRequest mr = new MarkerRequest();
                    mr.Component = theComp;
                    // The cap is checked before adding, so the list stops at exactly
                    // MaxQueryCount. With a cap of 50 and 80 rows, 50 requests are added and the
                    // loop breaks on the 51st row; with a cap of 0 the list stays empty.
                    if (mapItems.Count >= dataSetConfig.Config.DatasetsElement.MaxQueryCount)
                    {
                        break;
                    }

                    mapItems.Add(mr);
                }
            }

            return mapItems;
        }

        #region Workaround for Defect 111057 (Address relationship query doesn't work when searching other component via the primary component)
        /// <summary>
        /// When the where operatives filter on address fields and the searched type is not the
        /// address component itself, this loads the search criteria control for the type and finds
        /// its AddressCriteriaControl. It then adds that control's Bind path plus ".AddedBy" as an
        /// extra select, so a column from the address relationship is part of the query.
        /// </summary>
        private void CheckAddressJoinWorkaround(string selectedItem, DBOperativeCollection selects, DBOperativeCollection wheres)
        {
            // The match on "ADDRESS." is case-insensitive because of ToUpper. The moniker
            // comparison is inside the predicate, so when searching the address component itself
            // the count is always zero.
            int addressOpsCount = wheres.Count(x => (x is IDOperativeByCommonID) && (((IDOperativeByCommonID)x).QualifiedCommonID.ToUpper().StartsWith("ADDRESS.") && (selectedItem != "Welririx.Property.Address")));

            if (addressOpsCount > 0)
            {
                string searchTypeFileName = GetSearchTypeFileNameFromMoniker(selectedItem);
                // For example, a search type file name "Pole" loads PagePath +
                // "/Search/SearchCriteriaPole.ascx".
                Control criteriaControl = ((Page)Page).LoadControl(PagePath + "/Search/SearchCriteria" + searchTypeFileName + ".ascx");

                // Descendants walks the whole control tree, not just direct children, and takes
                // the first AddressCriteriaControl it meets.
                Control addressControl = criteriaControl.Controls.Cast<Control>().Descendants(c => c.Controls.Cast<Control>()).FirstOrDefault(x => x is AddressCriteriaControl);

                // If the criteria control holds no AddressCriteriaControl, nothing is added to the
                // selects.
                if (addressControl is AddressCriteriaControl)
                    selects.Add(new IDOperativeByCommonID(Moniker.GetFamilyName(selectedItem), ((AddressCriteriaControl)addressControl).Bind + ".AddedBy"));
            }
        }
        #endregion

        /// <summary>
        /// Shows a toast message in the map applet
        /// </summary>
        /// <param name="resxString"></param>
        /// <returns></returns>
        private Result ShowMapNotification(string resxString)
        {
            // Two scripts are queued in order: the first locates the mapMain control, and the
            // second calls proposeToast on its client object. The message is
            // JavaScript-string-encoded so quotes in the text cannot end the script literal. The
            // method always returns Success.
            string decFindControlScript = ControlUtils.GetFindControlScript("mapMain", "mapMain");

            Page.AddCommand(new CmdRenderScript(decFindControlScript));
            Page.AddCommand(new CmdRenderScript("cview.document.getElementById('mapMain').obj.proposeToast('" + System.Web.HttpUtility.JavaScriptStringEncode(resxString) + "');"));

            return Result.Success;
        }

        /// <summary>
        /// Zooms the map to the selected search results
        /// </summary>
        public Result OnZoomClick()
        {
            //If the last search type was a GIS search, check selection and zoom
            SearchContext context = LastSearchTypeContext();
            // After a GIS or advanced GIS search, the selection comes from the spatial results
            // grid. Otherwise the record search grid's selected rows are mapped, with the extent
            // set to fit them.
            if (context == SearchContext.GIS || context == SearchContext.AdvancedGISSearch)
            {
                return ZoomResultsForGISSearch();
            }
            // show the selected rows of the Search results grid in the Map
            return PlaceMarkersForSelectedRows(true);
        }

        /// <summary>
        /// If no grid state exists or no rows are selected, Success is returned and the map state
        /// is not written back.
        /// </summary>
        private Result ZoomResultsForGISSearch()
        {
            var res = Result.Success;
            GridState state = GetControlValueContaining<GridState>("gdGISSearchResults");
            if (state != null && state.SelectedRows.Count > 0)
            {
                DataView gridData = state.Data;
                MapApplication app = new MapApplication(this.CurrentUser);
                app.State = GetControlValue("mapMain") as MapState;
                // The layer is found through the DataTable's ExtendedProperties[0], which
                // PopulateGISSearchResults set when the grid was filled.
                MapLayer activeLayer = GetMapLayer(app.State, gridData);

                //zoom to the results
                if(activeLayer.IsFeature)
                {
                    res = SetMapForGISFeatureResults(app, activeLayer, state);
                }
                else
                {
                    res = SetMapForGISOverlayResults(app, activeLayer, state);
                }
                // The layer is marked Modified before the whole map state is stored back into the
                // mapMain control.
                activeLayer.State = MapObjectState.Modified;
                res += SetControlValue("mapMain", app.State);
            }
            return res;
        }

        /// <summary>
        /// Each selected row becomes one overlay named after the layer name and the row index. For
        /// example, row index 3 on layer "Parcels" gives "Parcels:3". The extent is then fitted
        /// around the points of all the overlays together.
        /// </summary>
        private Result SetMapForGISOverlayResults(MapApplication mapApp, MapLayer layer, GridState state)
        {
            Result res = Result.Success;
            List<MapPoint> allPoints = new List<MapPoint>();
            foreach (GridState.GridRow row in state.SelectedRows)
            {
                // The hidden index column holds the 1-based key that PopulateGISSearchResults used
                // in SpatialResults, so parsing it back gives the matching feature.
                int index = int.Parse(row.Cells[m_GISSearchPrimaryColumn].Value.ToString());
                MapFeature feature = SpatialResults[index];
                // The geometry field's value is cast to a list of points, which is used both for
                // the overlay and for the combined extent.
                List<MapPoint> points = (List<MapPoint>) feature.GetField((MapFieldType.Geometry)).FieldValue;
                allPoints.AddRange(points);
                MapOverlay newOverlay = new MapOverlay(layer.Name+":"+index, feature.FeatureType, points);
                mapApp.State.Overlays.Add(newOverlay);
            }
            MapExtent me = new MapExtent();
            var dataSetConfig = ServerApplication.ConfigContext.GetConfig("MapDrawerDatasets") as MapDrawerDatasetsConfig;
            // RadiusAroundMarker and MarkerEdgeDistance from the dataset config pad the extent
            // around the points.
            me.IncludePoints(allPoints, dataSetConfig.Config.DatasetsElement.RadiusAroundMarker, dataSetConfig.Config.DatasetsElement.MarkerEdgeDistance);
            mapApp.State.CurrentExtent = me;
            return res;
        }

        /// <summary>
        /// Existing markers are cleared first, so afterwards the map shows only the selected
        /// features. The extent is then taken from the new markers.
        /// </summary>
        private Result SetMapForGISFeatureResults(MapApplication mapApp, MapLayer layer, GridState gridState)
        {
            // map the selection
            Result res = Result.Success;
            List<MapFeature> selectedFeatures = new List<MapFeature>();
            foreach (GridState.GridRow row in gridState.SelectedRows)
            {
                int index = int.Parse(row.Cells[m_GISSearchPrimaryColumn].Value.ToString());
                selectedFeatures.Add(SpatialResults[index]);
            }
            mapApp.State.Markers.Clear();
            List<MapMarker> mapMarkers;
            res = mapApp.GetMarkersFromFeatures(selectedFeatures, layer, true, true, true, out mapMarkers);
            mapApp.State.AddMarkers(mapMarkers);
            mapApp.State.CurrentExtent = mapApp.GetExtentFromMarkers();
            return res;
        }

        /// <summary>
        /// The layer object stored in the table may not be the one in the current map state, so it
        /// is matched by Name against state.Layers. Find returns null when no layer has that name.
        /// </summary>
        private MapLayer GetMapLayer(MapState state, DataView view)
        {
            MapLayer oldLayer = view.Table.ExtendedProperties[0] as MapLayer;
            return state.Layers.Find(l => l.Name == oldLayer.Name);
        }

        /// <summary>
        /// If there is no grid state or no selection, Success is returned and the map is not
        /// changed. Errors are added to the result rather than thrown.
        /// </summary>
        private Result PlaceMarkersForSelectedRows(bool setExtent)
        {
            Result res = Result.Success;

            // get Results State
            GridState state = GetResultsGridState();

            if (state != null)
            {
                GridState.GridRowCollection selectedRows = state.SelectedRows;

                if (selectedRows != null && selectedRows.Count > 0)
                {
                    if (!state.PrimaryColumn.IsNullOrWhitespace())
                    {
                        List<MarkerRequest> mapItems = new List<MarkerRequest>();

                        // The moniker is taken from the first selected row only, so every selected
                        // row is built as a component of that one type.
                        string moniker = selectedRows[0].Cells[state.PrimaryColumn].Column.Moniker;
                        if (moniker == null)
                        {
                            //This will handle the The Detail Search, there are issue's with the moniker being null.
                            moniker = selectedRows[0].Cells["Roadway.AssetKey"].Column.Moniker;
                            // The fallback also rewrites the grid state's PrimaryColumn, so the
                            // key values in the loop below are read from "Roadway.AssetKey".
                            state.PrimaryColumn = "Roadway.AssetKey";
                        }
                        if (!moniker.IsNullOrWhitespace())
                        {
                            foreach (GridState.GridRow row in selectedRows)
                            {
                                IComponent comp = ServerApplication.NewComponent(moniker, base.CurrentUser);
                                comp.PrimaryKey = row.Cells[state.PrimaryColumn].Value;
                                mapItems.Add(new MarkerRequest { Component = comp });
                            }

                            if (mapItems.Count > 0)
                            {
                                // UpdateMapWithItems is called only when at least one row produced
                                // a request, and setExtent is passed through to it.
                                res = UpdateMapWithItems(mapItems, setExtent);
                            }
                        }
                        else
                        {
                            res = res +
                                  new Result(0, ResultSeverity.Error, "Moniker not defined for primary column");
                        }
                    }
                    else
                    {
                        res = res + new Result(0, ResultSeverity.Error, "Primary column not defined on the grid");
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Looks up appropriate Grid State depending on whether proper Search is used, or the Map Quick Search
        /// </summary>
        /// <returns></returns>
        private GridState GetResultsGridState()
        {
            // Without a handler applet in state, the applet's own decorated "gridSearchResults"
            // control is used.
            if (GetStateValue(m_STATE_SEARCHAPPLETHANDLER) == null)
            {
                return GetControlValue(GetDecoratedName("gridSearchResults")) as GridState;
            }

            SearchApplet app = GetSearchHandlerApplet();

            // The non-public instance method GetGridName is called through reflection on the
            // handler applet. A blank grid name makes this method return null.
            string gridName = (string)app.GetType().GetMethod("GetGridName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(app, null);
            if (!string.IsNullOrWhiteSpace(gridName))
                return GetControlValue(GetDecoratedName(gridName)) as GridState;
            return null;
        }

        /// <summary>
        /// Call the respective perform search function depending on how the user requested the search
        /// </summary>
        public Result OnPerformSearch()
        {
            // Before searching, every listed quick search control that has a value is set to
            // empty, and so are the asset quick search controls. Their values therefore do not
            // feed into this search.
            List<string> quickSearchControls = GetStateValue<List<string>>(m_STATE_QUICKSEARCHCONT);
            if(quickSearchControls != null)
            {
                quickSearchControls.ForEach(controlID =>
                {
                    if (VContext.ControlValues[controlID] != null)
                    {
                        VContext.ControlValues[controlID] = string.Empty;
                    }
                });
            }
            ClearAssetControlQuickSearchControls();
            // Without a handler applet, where and union operatives are built here from the check
            // boxes and the asset type code. The search fills the results grid because
            // SetResultingGridData is true.
            if (GetStateValue(m_STATE_SEARCHAPPLETHANDLER) == null)
            {
                DBOperativeCollection whereOps = new DBOperativeCollection();
                DBOperativeCollection unionWhereOps = new DBOperativeCollection();

                // Adds the expire, effective and open record operatives (Defect 75157)
                GatherAdditionalCustomSearchOperatives(whereOps, unionWhereOps);
                GatherAssetTypeCode(whereOps);

                SearchUIService.PerformSearch(new RequestContext
                {
                    UnionWhereOperatives = unionWhereOps,
                    InitialWhereOperatives = whereOps,
                    Substitute = false,
                    VisualContext = VContext,
                    Provider = base.CurrentUser.UsersDefaultProvider,
                    SetResultingGridData = true,
                    UseDynamicDistinct = true
                });
            }
            else
            {
                SearchApplet app = GetSearchHandlerApplet();
                // With a handler applet, the search is delegated to it, and its result is asserted
                // with the given message.
                app.PerformSearch().Assert("Issue encountered during search operation");
            }

            // The returned result comes only from switching the tab pane in state to "List", not
            // from the search itself.
            return Page.AddCommand(new CmdSetCurrentTab(GetStateValue<string>(m_STATE_TABPANEID), "List"));
        }

        private SearchApplet GetSearchHandlerApplet()
        {
            SearchHandlerInfo handlerInfo = GetStateValue<SearchHandlerInfo>(m_STATE_SEARCHAPPLETHANDLER);

            // The context keeps the current source, page, control values and data, but uses the
            // handler's stored instance and moniker. This lets GetAppletInstance return that
            // applet rather than this one.
            VisualContext vc = new VisualContext(VContext.SourceID, Page, VContext.ControlValues, handlerInfo.Instance, handlerInfo.Moniker, VContext.Data);
            VisualApplet va = null;
            VisualApplet.GetAppletInstance(out va, vc).Assert("Unable to retrieve the search applet handler from session");
            return (SearchApplet)va;
        }

        /// <summary>
        /// Checks the harcoded fields on asset quick search instance to see if there is an assetype code (Defect 111423)
        /// </summary>
        /// <param name="whereOperatives"></param>
        private void GatherAssetTypeCode(DBOperativeCollection whereOperatives)
        {
            // For each key ending in "typecodeEB", the text value is used. If it is blank and a
            // key ending in "assetControl_ddl" exists with an integer value, that value is used
            // instead; for example, a blank text box and a dropdown value "12" give "12". At most
            // one operative is added.
            var typeCodeControlKeys = VContext.ControlValues.Keys.Cast<string>().Where(c => c.EndsWith("typecodeEB"));
            string dropdownControlKey = VContext.ControlValues.Keys.Cast<string>().Where(c => c.EndsWith("assetControl_ddl")).FirstOrDefault();
            foreach (string controlKey in typeCodeControlKeys)
            {
                string assetTypeCode = VContext.ControlValues[controlKey].ToString();
                int tryParseResult;
                if (string.IsNullOrWhiteSpace(assetTypeCode) && dropdownControlKey != null && int.TryParse(VContext.ControlValues[dropdownControlKey].ToString(), out tryParseResult))
                    assetTypeCode = tryParseResult.ToString();
                if (!string.IsNullOrWhiteSpace(assetTypeCode))
                {
                    // Descendants flattens nested IDOpNestCollection groups, so asset type filters
                    // inside nested groups are also found.
                    var commonOps = whereOperatives != null
                                        ? whereOperatives.Descendants(c => c is IDOpNestCollection
                                                                               ? ((IDOpNestCollection) c).Collection
                                                                               : new DBOperativeCollection())
                                                         .OfType<IDOperativeByCommonID>()
                                        : null;
                    // If any existing operative's common ID contains "asset.assettype"
                    // (case-insensitive), the method returns without adding another one.
                    foreach (var commonOp in commonOps.OfType<IDOperativeByCommonID>().Where(commonOp => commonOp.QualifiedCommonID.ToLower().IndexOf("asset.assettype") != -1))
                    {
                        return;
                    }

                    // The operative is built from the applet's XML data for this control key. The
                    // first key that yields one is added, and the method then stops.
                    var whereOperative = SearchUIService.AddSingleWhereOperative(XElement.Parse(VContext.Data), controlKey, assetTypeCode);
                    if (whereOperative != null)
                    {
                        whereOperatives.Add(whereOperative);
                        return;
                    }
                }
            }
        }

        private static string StripOffNamespacePrefix(string p)
        {
            // Everything up to and including the first colon is dropped. For example, "ns:Roads"
            // becomes "Roads", while "Roads" is unchanged because IndexOf returns -1 and
            // Substring(0) keeps the whole string. Null or empty input is returned as is.
            return string.IsNullOrEmpty(p) ? p : p.Substring(p.IndexOf(':') + 1)  ;
        }
        #endregion

        private Result OnPerformGISSearch()
        {
            Result res = Result.Success;
            string layer = GetControlValueContaining<string>("ddbGISSearchLayers");
            //verify we actually have a valid layer
            if (IsValidGISLayer(layer))
            {
                MapApplication app = new MapApplication(this.CurrentUser);
                MapState state = GetControlValue("mapMain") as MapState;
                app.State = state;
                MapQuery query = new MapQuery();
                // The number of returned features is capped by the system's MaximumUnPagedLookups
                // setting.
                query.MaxFeatureCount = ServerApplication.SysConfig.MaximumUnPagedLookups;
                query.QueryType = MapQueryType.WithinFilter;
                query.GetFields.Add(MapConstants.AllFields);

                var dataSetConfig = ServerApplication.ConfigContext.GetConfig("MapDrawerDatasets") as MapDrawerDatasetsConfig;
                // The dataset is first looked up by the full layer name and, if none is found, by
                // the name with its prefix removed.
                query.FeatureDataset = MapApplication.GetDataset(dataSetConfig.GetDatasetByName(layer) ?? dataSetConfig.GetDatasetByName(StripOffNamespacePrefix(layer)));

                // The where clause is the raw text of the ebFullGISFilter control.
                query.WhereClause = GetControlValueContaining<string>("ebFullGISFilter");

                //perform search
                res = app.CallGetFeatures(ref query);

                if (res.IsSuccess) //show results
                {
                    // The grid's columns and data are cleared even when no feature is found, so
                    // earlier results do not remain. The tab still switches to "List" in that
                    // case.
                    GridState dataGrid = this.GetControlValContaining<GridState>("gdGISSearchResults");
                    dataGrid.ClearColumns();
                    dataGrid.Refresh(true);
                    if (query.ResultFeatures.Count > 0)
                    {
                        res = res + PopulateGISSearchResults(dataGrid, query, state, layer);
                    }
                    res = res + Page.AddCommand(new CmdSetCurrentTab(GetStateValue<string>(m_STATE_TABPANEID), "List"));
                }
            }
            return res;
        }

        private bool IsValidGISLayer(string layer)
        {
            // A blank layer name fails without any message. A non-blank name fails with a message
            // box when the valid-layer flag in state is false.
            if (string.IsNullOrWhiteSpace(layer))
            {
                return false;
            }
            if (!GetStateValue<bool>(m_STATE_VALIDLAYERID))
            {
                OpenMessageBox(LoadLocalString("InvalidGISLayer")).Assert();
                return false;
            }   
            return true;
        }

        private Result PopulateGISSearchResults(GridState state, MapQuery query, MapState mapState, string activeLayerName)
        {
            Result res = Result.Success;
            // SpatialResults is cleared first, so its keys always match the rows of the newest
            // result table.
            SpatialResults.Clear();
            DataTable resultTable = new DataTable();
            // The active layer is stored in the table's ExtendedProperties so that GetMapLayer can
            // find it again when zooming.
            resultTable.ExtendedProperties[0] = mapState.Layers.Find(x => x.Name == activeLayerName); //store the oldLayer
            DataColumn indexColumn = new DataColumn(m_GISSearchPrimaryColumn, typeof(int));
            resultTable.Columns.Add(indexColumn);
            // The index column is added to the grid as always hidden; the zoom methods read the
            // selected rows' values from it.
            state.AddColumn(new GridColumn(m_GISSearchPrimaryColumn, m_GISSearchPrimaryColumn) { HideAlways = true });
            for(int i = 0; i < query.ResultFeatures.Count; i++)
            {
                MapFeature gisResult = query.ResultFeatures[i];
                DataRow newRow = resultTable.NewRow();
                foreach (MapField field in gisResult.Fields)
                {
                    if(field.FieldType != MapFieldType.Geometry) //don't store geometry
                    {
                        // Columns are created the first time a field name appears, both in the
                        // table as strings and in the grid. A feature that lacks a field added
                        // earlier leaves that cell as DBNull.
                        DataColumn col = newRow.Table.Columns[field.Name];
                        if(col == null)
                        {
                            state.AddColumn(new GridColumn(field.Name, field.Name));
                            resultTable.Columns.Add(col = new DataColumn(field.Name, typeof(string)));
                        }                        
                        newRow[col] = field.FieldValue;
                    }
                }

                //add the objects ID for reference
                newRow[indexColumn] = i+1;
                SpatialResults.Add((int)newRow[indexColumn], gisResult);
                resultTable.Rows.Add(newRow);
            }
            
            res = res + state.AddData(resultTable);
            return res;
        }

        private void ClearAssetControlQuickSearchControls()
        {
            // Every control value whose key contains "acQuickSearch" is set to an empty string.
            // The keys are collected into a list before values are written.
            var assetControlKeys = VContext.ControlValues.Keys.Cast<string>().Where(key => key.Contains("acQuickSearch"));
            assetControlKeys.ToList().ForEach(x => VContext.ControlValues[x] = "");
        }

        private DBOperativeCollection GatherQuickSearchOperatives()
        {
            // Returns null when applet state holds no list of quick search controls.
            DBOperativeCollection whereOps = null;
            List<string> quickSearchControls = GetStateValue<List<string>>(m_STATE_QUICKSEARCHCONT);

            if(quickSearchControls != null)
            {
                // The control values are cloned so that removing keys does not change the applet's
                // real values. Only keys in the quick search list or containing the asset control
                // prefix are kept.
                var operativeTable = VContext.ControlValues.Clone() as System.Collections.Hashtable;
                IEnumerable<string> keysToRemove = operativeTable.Keys.Cast<string>().Where(key => !quickSearchControls.Contains(key)
                                                                                               && !key.Contains(_assetControlQuickSearchPrefix));
                keysToRemove.ToList().ForEach(x => operativeTable.Remove(x));

                var context = new VisualContext(VContext.SourceID, Page, operativeTable, VContext.InstanceId, VContext.Moniker.MonikerName, VContext.Data);

                SearchResults searchRes = SearchUIService.CreateSearchOperatives(
                                    new RequestContext
                                    {
                                        Provider = base.CurrentUser.UsersDefaultProvider,
                                        VisualContext = context
                                    });

                // The check box operatives are added with a null union collection, so the advanced
                // miscellaneous criteria are never gathered on this path.
                whereOps = searchRes.WhereOperatives;
                GatherAdditionalCustomSearchOperatives(whereOps, null);
            }

            return whereOps;
        }

        #region Helper Functions

        /// <summary>
        /// to account for different controls being used for the different search Quick/Advanced
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public object GetControlValContaining(string id)
        {
            // After an advanced search, "QuickSearch" in the id is replaced with "AdvancedSearch".
            // For example, "cbQuickSearchExpireCheck" becomes "cbAdvancedSearchExpireCheck".
            if (LastSearchTypeContext() == SearchContext.AdvancedSearch)
                id = id.Replace("QuickSearch", "AdvancedSearch");
            return base.GetControlValueContaining(id);
        }

        /// <summary>
        /// to account for different controls being used for the different search Quick/Advanced
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T GetControlValContaining<T>(string id)
        {
            // The id is rewritten the same way as in the non-generic version before the typed
            // value is read.
            if (LastSearchTypeContext() == SearchContext.AdvancedSearch)
                id = id.Replace("QuickSearch", "AdvancedSearch");
            return base.GetControlValueContaining<T>(id);
        }

        private void GatherAdditionalCustomSearchOperatives(DBOperativeCollection whereOperatives, DBOperativeCollection unionWhereOperatives)
        {
            // Date and closed-record filters are qualified with the selected search type's
            // component name. For example, a component "Pole" gives "Pole.ExpireDate".
            string selectedItem = GetSelectedSearchType(false);
            string monikerFamily = Moniker.GetFamilyName(selectedItem);
            string monikerComp = Moniker.GetCompName(selectedItem);

            // The untyped read is checked for null first, so a check box that is not on the form
            // adds nothing.
            if (GetControlValContaining("cbQuickSearchExpireCheck") != null)
            {
                bool expCheck = GetControlValContaining<bool>("cbQuickSearchExpireCheck");
                if (expCheck)
                {
                    DBOperativeCollection expireSet = new DBOperativeCollection();
                    expireSet.Add(new IDOperativeByCommonID(monikerFamily, monikerComp + ".ExpireDate", ComparisonOperator.IsNull, null));
                    expireSet.Add(new IDOperativeByCommonID(monikerFamily, monikerComp + ".ExpireDate", ComparisonOperator.GreaterThanEqualTo, DateTime.Now.Date));
                    // Each group is OR-ed internally and AND-ed to the rest, giving "ExpireDate is
                    // null or ExpireDate >= today". DateTime.Now.Date drops the time of day.
                    whereOperatives.Add(new IDOpNestCollection(expireSet, Concatinator.OrNext, Concatinator.And));
                }
            }

            if (GetControlValContaining("cbQuickSearchEffectiveExpireCheck") != null)
            {
                bool effCheck = GetControlValContaining<bool>("cbQuickSearchEffectiveExpireCheck");
                if (effCheck)
                {
                    DBOperativeCollection expireSet = new DBOperativeCollection();
                    expireSet.Add(new IDOperativeByCommonID(monikerFamily, monikerComp + ".ExpireDate", ComparisonOperator.IsNull, null));
                    expireSet.Add(new IDOperativeByCommonID(monikerFamily, monikerComp + ".ExpireDate", ComparisonOperator.GreaterThanEqualTo, DateTime.Now.Date));
                    // If both check boxes are ticked, the same expire group is added twice.
                    whereOperatives.Add(new IDOpNestCollection(expireSet, Concatinator.OrNext, Concatinator.And));

                    DBOperativeCollection effectiveSet = new DBOperativeCollection();
                    effectiveSet.Add(new IDOperativeByCommonID(monikerFamily, monikerComp + ".EffectiveDate", ComparisonOperator.IsNull, null));
                    effectiveSet.Add(new IDOperativeByCommonID(monikerFamily, monikerComp + ".EffectiveDate", ComparisonOperator.LessThanEqualTo, DateTime.Now.Date));
                    // The effective group keeps records with no effective date or one on or before
                    // today.
                    whereOperatives.Add(new IDOpNestCollection(effectiveSet, Concatinator.OrNext, Concatinator.And));
                }
            }

            if (GetControlValContaining("cbQuickSearchOpenRecordCheck") != null)
            {
                GatherOpenRecordSearchOperatives(whereOperatives);
            }

            // Miscellaneous criteria are gathered only after an advanced search and only when a
            // union collection is supplied.
            if (LastSearchTypeContext() == SearchContext.AdvancedSearch && unionWhereOperatives != null)
                GatherMiscSearchCriteria(whereOperatives, unionWhereOperatives);
        }

        /// <summary>
        /// When the open-record check box is ticked, keeps only records of the selected type that
        /// have no closed date.
        /// </summary>
        private void GatherOpenRecordSearchOperatives(DBOperativeCollection whereOperatives)
        {
            if (GetControlValContaining<bool>("cbQuickSearchOpenRecordCheck"))
            {
                string selectedItem = GetSelectedSearchType(false);
                whereOperatives.Add(new IDOperativeByCommonID(Moniker.GetFamilyName(selectedItem), Moniker.GetCompName(selectedItem) + ".ClosedDate", ComparisonOperator.IsNull, null));
            }
        }

        #endregion

    }
}
