/*
 * Runs map searches and lookup popups for the map applet. It renders the search-type panel with
 * the user's last choice preselected. It turns selected map markers into report parameters and
 * loads the first map from components kept in applet state. It runs saved My Query records and
 * plots their rows as markers. My Query search flows through ProcessMyQueryItems, which fills a
 * MarkerRequest list, then UpdateMapWithItems and InitializeMapControlState, which stores the map
 * state in the "mapMain" control that OnReport reads back. Each popup opener records the calling
 * control in session keys scoped to this instance, then opens a child applet or system search with
 * a close callback.
 */
namespace Welririx.GIS
{
    using Welririx.AssetManagement;
    using Welririx.CDR;
    using Welririx.CDR.BusinessLicense;
    using Welririx.CDR.Building;
    using Welririx.CDR.CodeEnforcement;
    using Welririx.CDR.Planning;
    using Welririx.CDR.Project;
    using Welririx.CDR.Use;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Prefs;
    using Welririx.Core.Reporting;
    using Welririx.Core.RuntimeSchema;
    using Welririx.Core.Syndication;
    using Welririx.Core.Xml;
    using Welririx.Property;
    using Welririx.Resources;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Linq;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Xml.Linq;
    using Convert = Welririx.Core.Converter;

    public partial class MainMapApplet : ChildVisualApplet
    {
        #region Rendering

        /// <summary>
        /// Loads the SearchTypes user control through a swap view, preselects the last search type
        /// stored in GISPreferences, then writes the control to the given writer.
        /// </summary>
        private Result RenderSearchTypesPanel(HtmlTextWriter htw)
        {
            var result = Result.Success;
            // The control path is relative to PagePath, so the same applet loads the panel that
            // sits beside its own page.
            var controlId = PagePath + "/Search/SearchTypes.ascx";
            var swapView = new CmdSwapView(
                "searchTypes",
                controlId,
                VContext.Moniker.MonikerName,
                VContext.InstanceId,
                false) { Parent = Page.Commands, Page = Page };

            // Child controls must be preloaded before FindControl can see the drop-downs. If
            // preloading fails, nothing is rendered and the failed result is returned.
            result += swapView.PreloadChildControls();
            if (result.IsSuccess)
            {
                // Make sure the last selected combo item is displayed
                if (!string.IsNullOrWhiteSpace(GISPreferences.LastSearchType))
                {
                    var ddbCommonItems = swapView.Content.FindControl("ddbCommonItems") as DropDownBox;
                    var ddbOtherRecords = swapView.Content.FindControl("ddbOtherRecords") as DropDownBox;
                    var ddbCommonItemsFound = false;

                    if (ddbCommonItems != null)
                    {
                        // The Count check makes sure the saved value is really one of the items
                        // before it is selected. An item removed since the preference was saved is
                        // skipped and the list keeps its default.
                        if (ddbCommonItems.Items.Cast<DropDownItem>().Count(x => x.Value == GISPreferences.LastSearchType) > 0)
                        {
                            ddbCommonItems.SelectedValue = GISPreferences.LastSearchType;
                            ddbCommonItemsFound = true;
                        }
                    }

                    // The common-items list has priority. The other-records list is tried only
                    // when the saved type was not found in the common list, so at most one list
                    // changes its selection.
                    if (!ddbCommonItemsFound)
                    {
                        if (ddbOtherRecords != null)
                        {
                            if (ddbOtherRecords.Items.Cast<DropDownItem>().Count(x => x.Value == GISPreferences.LastSearchType) > 0)
                            {
                                ddbOtherRecords.SelectedValue = GISPreferences.LastSearchType;
                            }
                        }
                    }
                }

                // Rendering happens only after the selection is set, so the chosen item appears in
                // the first output.
                swapView.RenderControl(htw);
            }

            return result;
        }
        #endregion

        #region Report Delegate

        /// <summary>
        /// Groups the keys of selected map markers by report parameter name and passes them to the
        /// two-argument OnReport overload. If the map control has no MapState, an empty dictionary
        /// is passed.
        /// </summary>
        public override Result OnReport(string reportIdentifier)
        {
            string[] stuff = reportIdentifier.Split(':');
            IDictionary parms = new HybridDictionary();
            // Reads back the state that InitializeMapControlState stored in the "mapMain" control.
            MapState state = GetControlValue("mapMain") as MapState;
            if (state != null)
            {
                // Gather up the list of keys based on the report param containers
                foreach (MapMarker marker in state.Markers)
                {
                    object key = marker.WelririxKey;
                    // Only markers that are selected and whose key passes MapUtils.ValidKey are
                    // included. Unselected markers do not affect the report.
                    if (marker.Selected && MapUtils.ValidKey(key))
                    {
                        // Markers of the same type share one list. For example, two selected
                        // markers of type 'Welririx.Business.Account' with keys 5 and 9 give
                        // parms["AccountKeys"] = [5, 9].
                        var pname = GetReportParamName(marker.WelririxType);
                        if (parms.Contains(pname))
                        {
                            var keys = parms[pname] as List<object>;
                            keys.Add(key);
                            parms[pname] = keys;
                        }
                        else
                        {
                            // The first key for a parameter name creates its list. Later markers
                            // of that type append to it.
                            var keys = new List<object>();
                            keys.Add(key);
                            parms.Add(pname, keys);
                        }
                    }
                }
                // Convert key arrays into object[] of object[] values
                object[] paramNames = new object[parms.Keys.Count];
                // The names are copied into an array first because the loop below assigns
                // dictionary values. Assigning values while enumerating Keys directly would
                // invalidate the enumerator.
                parms.Keys.CopyTo(paramNames, 0);
                for (int i = 0; i < paramNames.Length; i++)
                {
                    var paramName = paramNames[i];
                    var keys = parms[paramName] as List<object>;
                    // Each List<object> is replaced with an object[]. With the example above,
                    // "AccountKeys" ends up as the array {5, 9}.
                    parms[paramName] = keys.ToArray();
                }
            }

            // The full identifier goes on unchanged. Only the parameter dictionary is built here.
            return OnReport(reportIdentifier, parms);
        }

        /// <summary>
        /// Takes the text after the last '.' and appends "Keys". For example,
        /// 'Welririx.Business.Account' becomes 'AccountKeys'. A name with no '.' has LastIndexOf
        /// return -1, so the whole name is used, e.g. 'Account' becomes 'AccountKeys'.
        /// </summary>
        private string GetReportParamName(string p_sMoniker)
        {
            // Keys are lumped into seperate arrays based on their report param name.
            // This name represents the shart name to place all keys in.
            // For example:  'Welririx.Business.Account' marker types are all placed in an 
            //  array called 'AccountKeys'.
            return p_sMoniker.Substring(p_sMoniker.LastIndexOf('.') + 1) + "Keys";
        }

        #endregion

        /// <summary>
        /// Builds the marker requests for the first page load and initializes the map control with
        /// the parent applet taken from state. When the map config allows it, the page header title
        /// is set from the map state.
        /// </summary>
        private Result InitialLoadMapPage()
        {
            var requests = new List<MarkerRequest>();
            // Preference updates are checked first. If that check fails, no components are
            // gathered and no map is initialized.
            var result = CurrentUser.Preferences.CheckForUpdates();
            if (result.IsSuccess)
            {
                // Get Initial Components
                if (GetStateValue(m_STATE_MAPINITCOMPS) is List<IComponent> comps)
                {
                    // Initial components get requests with only Component set, so no icon path or
                    // tag is given to these markers.
                    comps.ForEach(x => requests.Add(new MarkerRequest { Component = x }));
                }

                // Add in results from intitial search values
                result += RenderInitialSearchInformation(requests);
            }

            if (result.IsSuccess)
            {
                // The "as" cast leaves the parent null when the state holds no VisualApplet. The
                // MapApplication is then built without a parent.
                var parent = GetStateValue(m_STATE_MAPPARENTAPPLET) as VisualApplet;
                // This is the initial load of the page so there is no need to try to retrieve previous state
                var appMap = new MapApplication(CurrentUser) { ParentApplet = parent };
                // Plain assignment is used, because result is known to be successful at this
                // point.
                result = InitializeMapControlState(appMap, requests);
                if (result.IsSuccess && SetTitleFromMapConfig)
                {
                    // The header title is set only after the map state has been initialized, since
                    // it comes from appMap.State.Title.
                    var page = Page as Welririx.UI.Web.Controls.Page;
                    page.HeaderTitle = appMap.State.Title;
                }
            }

            return result;
        }

        /// <summary>
        /// Public method to load a My Query record and display its search criteria ready to alter.
        /// </summary>
        /// <param name="myQueryId"></param>
        /// <returns></returns>
        public Result ShowMyQueryDetails(string myQueryId)
        {
            var result = Result.Success;
            if (!string.IsNullOrEmpty(myQueryId))
            {
                // The id string is converted to the integer MapQueryKey through
                // Welririx.Core.Converter.
                var newKey = Convert.CastToInt(myQueryId);
                var component = NewComponent<IMapQuery>();
                component.MapQueryKey = newKey;
                result += component.LoadByKey();
                // A successful load with no data found opens nothing and returns the load result.
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    // Only report keys greater than 1 open the ad hoc reporting applet, and no
                    // close callback is passed. The same greater-than-1 test is applied to group
                    // keys in OnGroupClosePopup.
                    if (component.AdHocReport.ReportKey > 1)
                    {
                        result += CallChildApplet(
                            "Welririx.Core.Reporting.AdhocReportingApplet",
                            null,
                            component.AdHocReport.ReportKey,
                            true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Event raised when users click the Perform button to perform the My Query
        /// </summary>
        /// <param name="selectedQueries"></param>
        /// <returns></returns>
        public Result OnMyQuerySearch(string selectedQueries)
        {
            var result = Result.Success;

            // Translate the serialized list into list of My Query keys
            var queries = XElement.Parse(selectedQueries);
            // The selected queries arrive as XML whose ITEM elements carry an id attribute. For
            // example, ITEM id="12" and ITEM id="15" give 12 and 15. The query is deferred until
            // items.ToList() below.
            var items = from item in queries.Descendants("ITEM")
                        select Welririx.Core.Converter.CastToInt(item.Attribute("id").Value);

            // Get the search date range (if any was entered) 
            // NOTE: these will be evaluated against the My Query's date field (if any has been specified)
            // NOTE: if no date field has been specified, then the date range will be ignored
            var dateRange = GetControlValContaining<SearchRange>("srMyQuerySearchRange");
            // NullDefault.DateTimeDefault marks a bound as not entered. ProcessMyQueryItems tests
            // for this value to choose which Execute overload to call.
            var startDateCriteria = NullDefault.DateTimeDefault;
            var endDateCriteria = NullDefault.DateTimeDefault;
            if (dateRange != null)
            {
                // Item 0 of the search range holds the start date and item 1 the end date. Text
                // that is blank or only whitespace leaves the bound unset.
                string controlValue = dateRange.Items[0].Text;
                if (!string.IsNullOrEmpty(controlValue.Trim()))
                {
                    startDateCriteria = DateTime.Parse(controlValue);
                }
                controlValue = dateRange.Items[1].Text;
                if (!string.IsNullOrEmpty(controlValue.Trim()))
                {
                    endDateCriteria = DateTime.Parse(dateRange.Items[1].Text);
                }
            }

            // Clear any current results based on any My Queries that were last selected.
            // Note: Don't clear all results in the session since the user may have defined 
            // a map configuration that included other 'prexisting' results.
            var myQueries = MyWelririxMapQuery.GetMyQueryList(CurrentUser, GISPreferences);
            // The IDs of all the user's My Queries are used, not only the selected ones. Markers
            // from any earlier My Query run are therefore removed before new ones are added.
            IEnumerable<int> myQueryIds = from item in myQueries
                                          select item.ID;

            // Activate the 'ClearMyQueryMarkers' command
            var clear = new CmdClearMapMarkersByTagName()
            {
                MapID = "mapMain",
                Tags = myQueryIds.ToList().ConvertAll(x => (object)x)
            };
            // The clear command is queued on the page before the new map state is set below.
            Page.AddCommand(clear);

            // Get all results. If more than 1 my query is selected, then aggregate the results
            var requests = new List<MarkerRequest>();
            // The result is overwritten rather than accumulated, because it is still the initial
            // Success here.
            result = ProcessMyQueryItems(items.ToList(), startDateCriteria, endDateCriteria, requests);
            if (result.IsSuccess)
            {
                // The map is updated only when processing succeeded, so a failed query leaves the
                // just-cleared markers unreplaced.
                result = UpdateMapWithItems(requests);
            }

            return result;
        }

        /// <summary>
        /// Loads and runs each My Query key in turn, adding one MarkerRequest per returned
        /// component to the caller's list. Each request carries that query's map symbol and its
        /// primary key as the tag. Afterwards it reports employee-security exclusions and row-limit
        /// overruns to the user.
        /// </summary>
        private Result ProcessMyQueryItems(List<int> items, DateTime start, DateTime end, List<MarkerRequest> requests)
        {
            var result = Result.Success;
            var exec = Result.Success;
            var employeeSecurityFailures = 0;
            var maxRowsExceeded = false;

            // Process each of the My Query criteria
            List<IComponent> results = new List<IComponent>();
            // One query component is reused for every key. Each iteration sets MapQueryKey and
            // reloads it.
            var queryComponent = ServerApplication.NewComponent<IMapQuery>();
            foreach (int item in items)
            {
                // Get an instance of the MapQueryComponent
                queryComponent.MapQueryKey = item;
                result += queryComponent.LoadByKey();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    // The dated overload is used when either bound was entered. A bound that was
                    // not entered is passed on still holding the NullDefault sentinel.
                    if (start != NullDefault.DateTimeDefault ||
                        end != NullDefault.DateTimeDefault)
                    {
                        exec += queryComponent.Execute(start, end, ref results);
                    }
                    else
                    {
                        exec += queryComponent.Execute(ref results);
                    }

                    // Track failures are distingish between search failed due to employee
                    // security (item needs to be excluded) and security failure (which means
                    // user should be informed how many failed)
                    if (exec.Code == (long)MessageId.E2005030702_EMPLOYEE_SECURITY)
                    {
                        employeeSecurityFailures += 1;
                        result += Result.Success;
                    }
                    else if (exec.Code == (long)MessageId.E00020030_MAX_ROWS2DISPLAY ||
                             exec.Code == (long)MessageId.E09802010_COUNT_DISPLAY)
                    {
                        // Hitting a row-count limit only raises a flag. exec is not merged into
                        // result, so the rows that were returned are still plotted and a
                        // page-level message is added after the loop.
                        maxRowsExceeded = true;
                    }
                    else if (exec.Code == (Int64)MessageId.E2015033338_MAX_EXECUTION_TIME ||
                             exec.Code == (Int64)MessageId.E2015033330_SQLTIMEDOUT)
                    {
                        // Timeout codes are merged into result the same way as any other code.
                        result += exec;
                    }
                    else
                    {
                        result += exec;
                    }

                    if (result.IsSuccess)
                    {
                        // Markers are added only when result is still successful after this
                        // query's code has been handled.
                        if (results.Count > 0)
                        {
                            // Translate the results into a 'MarkerRequest' list to pass to the 'RenderMapContol' method
                            results.ForEach(x => requests.Add(
                                                    new MarkerRequest
                                                    {
                                                        Component = x,
                                                        IconPath = queryComponent.MapSymbol,
                                                        Tag = queryComponent.PrimaryKey.ToString()
                                                    })
                                            );
                        }
                    }
                }
                // The shared results list is cleared after every key, including ones that failed
                // to load. Each query's markers therefore get only that query's symbol and tag.
                results.Clear();
            }

            if (employeeSecurityFailures > 0)
            {
                // One failure uses the singular message. Otherwise the count is passed in; for
                // example, 3 failures load "MultipleQueriesFailNoEmp" with "3".
                string msg = employeeSecurityFailures == 1 ? LoadLocalString("SingleQueryFailNoEmp") :
                    LoadLocalString("MultipleQueriesFailNoEmp", employeeSecurityFailures.ToString());
                result += OpenMessageBox(msg); 
            }
            if (maxRowsExceeded)
            {
                // The displayed limit is one less than MaximumUnPagedLookups. For example, a
                // setting of 501 is shown as 500.
                var maxRows = (ServerApplication.SysConfig.MaximumUnPagedLookups - 1).ToString();
                result += Page.AddCommand(new CmdSetPageLevelMsg("", LoadLocalString("MyQueryExceededMaxCount", maxRows), false)); 
            }

            return result;
        }

        /// <summary>
        /// Builds a new MapApplication with no ParentApplet, unlike InitialLoadMapPage, and
        /// initializes the map control from the given requests. setExtent is passed straight
        /// through.
        /// </summary>
        private Result UpdateMapWithItems(List<MarkerRequest> requests, bool setExtent = true)
        {
            var result = Result.Success;
            var map = new MapApplication(CurrentUser);
            result += InitializeMapControlState(map, requests, setExtent);

            return result;
        }

        private Result InitializeMapControlState(MapApplication oMapApplication, List<MarkerRequest> requests, bool setExtent = true)
        {
            var result = Result.Success;
            // The drawer ids come from applet state. The "as string" casts give null when nothing
            // was stored.
            var drawerId = GetStateValue(m_STATE_MAPDRAWERID) as string;
            var drawerItemId = GetStateValue(m_STATE_MAPDRAWERITEMID) as string;
            // IsInitialized is set only when the applet is not in a view page. It is otherwise
            // left as the MapApplication has it.
            if (!InViewPage)
            {
                oMapApplication.IsInitialized = true;
            }
            result += oMapApplication.InitMapState(drawerId, drawerItemId, requests, setExtent);
            // The built state is written to the "mapMain" control. OnReport reads it from there.
            result += SetControlValue("mapMain", oMapApplication.State);

            return result;
        }

        #region Basic Search Popup Related methods

        /// <summary>
        /// Session key for the id of the control that opened a popup. It is prefixed with the
        /// instance id, so each applet instance keeps its own entry in a shared session.
        /// </summary>
        protected string SessionPopupSource => $"{VContext.InstanceId}_SOURCE";

        /// <summary>
        ///  This property is used for the name of the moniker calling the parcel popup
        /// </summary>
        protected string SessionPopupMoniker => $"{VContext.InstanceId}_MONIKER";

        /// <summary>
        ///  This method is used for Parcel Popup. 
        /// </summary>
        public Result OnParcelPopup()
        {
            // The popup applet receives a single argument set to true.
            var parms = new object[1];
            parms[0] = true;

            // The source control and the record moniker are stored in session before the popup
            // opens. OnPopupRuleClosed is registered as the close callback.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            VContext.Session[SessionPopupMoniker] = "Welririx.Property.Parcel";

            return CallChildApplet("Welririx.CDR.ParcelSearchPopupApplet",
                         new EventDelegate(OnPopupRuleClosed),
                         parms);
        }

        /// <summary>
        ///  This method is used for Property Popup. 
        /// </summary>
        public Result OnPropertyPopup()
        {
            var parms = new object[1];
            parms[0] = true;

            // Same session entries as the parcel popup, but with the property information moniker
            // and the property search popup applet.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            VContext.Session[SessionPopupMoniker] = "Welririx.Property.PropertyInformation";

            return CallChildApplet("Welririx.Property.PropertySearchPopupApplet",
                         new EventDelegate(OnPopupRuleClosed),
                         parms);
        }


        /// <summary>
        /// This method is used for Employee Popup.
        /// </summary>
        public Result EmployeePopup()
        {
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            VContext.Session[SessionPopupMoniker] = "Welririx.Resources.Employee";

            // The employee lookup uses the generic system search popup bound to
            // Employee.EmployeeID, not a dedicated popup applet.
            return SystemPopupSearch("Welririx.Resources.Employee",
                         "Employee.EmployeeID",
                         new EventDelegate(OnPopupRuleClosed));
        }
        #endregion

        #region Group popup

        /// <summary>
        /// This method is used for Group Name Popup. 
        /// </summary>
        public Result OnGroupNamePopup()
        {
            CDRProductFamily productFamily = CDRProductFamily.Unknown;

            // The selected search type's family name is trimmed and lowercased, so the match below
            // ignores case. Any family not listed is passed to the popup as Unknown.
            string searchType = GetSelectedSearchType(false);
            string familyName = Moniker.GetFamilyName(searchType);

            switch (familyName.Trim().ToLower())
            {
                case "cdr.building":
                    productFamily = CDRProductFamily.Building;
                    break;
                case "cdr.businesslicense":
                    productFamily = CDRProductFamily.BusinessLicense;
                    break;
                case "cdr.codeenforcement":
                    productFamily = CDRProductFamily.CodeEnforcement;
                    break;
                case "cdr.planning":
                    productFamily = CDRProductFamily.Planning;
                    break;
                case "cdr.project":
                    productFamily = CDRProductFamily.Project;
                    break;
                case "cdr.tradelicense":
                    productFamily = CDRProductFamily.TradeLicense;
                    break;
                case "cdr.use":
                    productFamily = CDRProductFamily.Use;
                    break;
                default:
                    productFamily = CDRProductFamily.Unknown;
                    break;
            }

            object[] parms = new object[1];
            parms[0] = true;
            // The current group name box value is passed to the popup as its starting text.
            var sGrpName = GetControlValue(GetDecoratedName("ebGroupName")).ToString();
            // A group name of a single space is treated as empty before it is passed to the popup.
            if (sGrpName.CompareTo(" ") == 0)
            {
                sGrpName = "";
            }

            // The popup receives true, the product family and the group name. Its selection comes
            // back through OnGroupClosePopup.
            return CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet",
                                     new EventDelegate(OnGroupClosePopup),
                                     true,
                                     productFamily, sGrpName);
        }

        /// <summary>
        ///  This method is used for closing Group Popup. 
        /// </summary>
        public Result OnGroupClosePopup(params object[] val)
        {
            // Handles the grid state returned by the group popup. A selected group key greater
            // than 1 is saved as "ApGroupKey" in applet state. The selected name is written into
            // the control that opened the popup.
            var result = Result.Success;

            if (val != null && val.Length > 0 && val[0] is GridState)
            {
                var gs = val[0] as GridState;
                // A null SelectedKey means nothing was chosen, so no state or control changes.
                if (gs != null && gs.SelectedKey != null)
                {
                    foreach (GridState.GridRow row in gs.SelectedRows)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            // Cells are matched by their column bind path, so grid column order
                            // does not matter.
                            if (cell.Column.ID != null)
                            {
                                if (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
                                {
                                    // The key cell's text is parsed as an int. Values of 1 or less
                                    // are not saved, so any "ApGroupKey" stored earlier stays as
                                    // it was.
                                    var iKey = Int32.Parse(cell.Value.ToString());
                                    if (iKey > 1)
                                    {
                                        SaveStateValue("ApGroupKey", iKey);
                                    }
                                }
                                else if (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupName") == 0)
                                {
                                    SetControlValue(VContext.SourceID, cell.Value.ToString());
                                }
                            }

                        }
                    }
                }
            }

            return result;
        }

        #endregion

        #region SubArea popup

        /// <summary>
        ///  This method is used for SubArea Popup. 
        /// </summary>
        public Result OnPopupSubAreaSelected()
        {
            var result = Result.Success;

            // The value is the asset type chosen in the asset drop-down.
            var value = (string)GetControlValue(GetDecoratedName("AssetControl1_ddl"));

            var bind = "Address.SubArea.Code";
            var moniker = "Welririx.Property.Address";

            // Only the source control is stored in session here. The moniker entry is left as the
            // last popup set it.
            VContext.Session[SessionPopupSource] = VContext.SourceID;


            // An empty value or the NULLApplet entry means no asset type was chosen. In that case
            // a validation message is shown on the sub-area box instead of a popup.
            if (value != "" && value != "Welririx.AssetManagement.AssetControl_NULLApplet")
            {
                var asset = NewComponent<IAssetType>();
                // The drop-down value is converted to the numeric asset type key and loaded.
                asset.AssetType = System.Convert.ToInt32(value);
                result = asset.LoadByKey();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    // Asset type 100 keeps the Address defaults. Any other type searches its own
                    // component, using the last segment of the moniker. For example,
                    // 'Welririx.AssetManagement.Pipe' gives 'Pipe.SubArea.Code'.
                    if (asset.AssetType != 100)
                    {
                        bind = asset.ComponentMoniker.Substring(asset.ComponentMoniker.LastIndexOf(".") + 1) + ".SubArea.Code";
                        moniker = asset.ComponentMoniker;
                    }
                    // The popup opens only when the asset type loaded with data. Otherwise no
                    // popup and no message appear, and the load result is returned.
                    result += SystemPopupSearch(moniker, bind, new EventDelegate(OnPopupRuleClosed));
                }
            }
            else
            {
                result += DisplayMessage("SelectAsset", "ebSubArea");
            }


            return result;
        }

        /// <summary>
        ///  This method is used for Area Popup. 
        /// </summary>
        public Result OnPopupAreaSelected()
        {
            var result = Result.Success;
            // Same as the sub-area lookup, but it binds to the Area code and shows its message on
            // the area box.
            var value = (string)GetControlValue(GetDecoratedName("AssetControl1_ddl"));

            var bind = "Address.Area.Code";
            var moniker = "Welririx.Property.Address";

            VContext.Session[SessionPopupSource] = VContext.SourceID;


            if (value != "" && value != "Welririx.AssetManagement.AssetControl_NULLApplet")
            {
                var asset = NewComponent<IAssetType>();
                asset.AssetType = System.Convert.ToInt32(value);
                result = asset.LoadByKey();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    if (asset.AssetType != 100)
                    {
                        // Works like the sub-area case. For example,
                        // 'Welririx.AssetManagement.Pipe' gives 'Pipe.Area.Code'.
                        bind = asset.ComponentMoniker.Substring(asset.ComponentMoniker.LastIndexOf(".") + 1) + ".Area.Code";
                        moniker = asset.ComponentMoniker;
                    }
                    result += SystemPopupSearch(moniker, bind, new EventDelegate(OnPopupRuleClosed));
                }
            }
            else
            {
                result += DisplayMessage("SelectAsset", "ebArea");
            }

            return result;
        }

        /// <summary>
        /// Loads the localized string for the message id. If that fails, the failed result is
        /// returned and nothing is shown.
        /// </summary>
        private Result DisplayMessage(string p_strMsgID, string p_strControlID)
        {
            var result = Result.Success;

            var strMsg = NullDefault.StringDefault;

            result += ServerApplication.Strings.LoadLocalString(ref strMsg, this, p_strMsgID);

            if (result.IsSuccess)
            {
                // A control id equal to NullDefault.StringDefault opens a message box. Any other
                // id attaches a validation message to the decorated control.
                if (p_strControlID.Equals(NullDefault.StringDefault))
                {
                    result += OpenMessageBox(strMsg);
                }
                else
                {
                    result += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(p_strControlID), strMsg));
                }
            }

            return result;
        }

        #endregion

        #region Water Meter Popup

        /// <summary>
        /// This method is used for Water Meter Popup
        /// </summary>
        public Result OnClickWaterMeterPopup()
        {
            // A null meter value opens no popup and returns Success.
            var waterMeter = GetControlValContaining<string>("ebWaterMeterID");
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            if (waterMeter != null)
            {
                // The meter text is passed with the label "Water Meter" and the Map asset product
                // family as an int.
                return CallChildApplet("Welririx.AssetManagement.AssetControl_GenericApplet",
                    new EventDelegate(OnPopupRuleClosed), waterMeter, "Water Meter", (int)Welririx.AssetManagement.AssetProductFamily.Map);
            }

            return Result.Success;
        }

        /// <summary>
        ///  This method is used for Closing Water Meter Popup. 
        /// </summary>
        public Result OnWaterMeterPopupClosed(params object[] p_SelectedAsset)
        {
            var result = Result.Success;

            if (p_SelectedAsset != null && p_SelectedAsset.Length > 0 && p_SelectedAsset[0] is GridState)
            {
                var gsAsset = p_SelectedAsset[0] as GridState;
                if (gsAsset != null)
                {
                    // Only the first selected row is read.
                    var row = gsAsset.SelectedRows[0];
                    var assetID = row.Cells["Asset.ID"].Value;
                    var assetKey = row.Cells["Asset.AssetKey"].Value;
                    // Both ID and key must be present, but only the ID is written back into the
                    // meter box.
                    if (assetID != null && assetKey != null)
                    {
                        result += SetControlValueContaining("ebWaterMeterID", assetID);
                    }
                }
            }

            return result;
        }

        #endregion

        #region Process State Popup

        /// <summary>
        /// Opens the process-state popup that matches the selected record type. The type code typed
        /// on the form is loaded into a type component, and that component's key is passed as the
        /// second parameter.
        /// </summary>
        public Result OnMileStonePopup()
        {
            var result = Result.Success;

            object[] parms = new object[2];
            parms[0] = true;
            // The type key defaults to 0. This value is sent when the type component cannot be
            // created.
            parms[1] = 0;

            var moniker = GetSelectedSearchType(false);

            var typeCode = string.Empty;

            VContext.Session[SessionPopupSource] = VContext.SourceID;

            // The moniker is matched exactly and case-sensitively. Any other search type opens
            // nothing and returns Success.
            switch (moniker)
            {
                case "Welririx.CDR.CodeEnforcement.Case":
                    {
                        // Code enforcement cases read their type from the EBCaseType box. The
                        // other record types read ebApplType.
                        var type = GetControlValueContaining(GetDecoratedName("EBCaseType"));
                        typeCode = type != null ? type.ToString() : "";
                        var c = NewComponent<ICaseType>();
                        if (c != null)
                        {
                            // The type is loaded from the entered code only when the new component
                            // is not already loaded. The popup opens whether or not that load
                            // found a type.
                            if (!c.IsLoaded)
                            {
                                c.CaseType = typeCode;
                                c.Load();
                            }
                            // Whatever key the load left on the component is passed on, even if no
                            // type matched the code.
                            parms[1] = c.CaseTypeKey;
                        }
                        result = CallChildApplet("Welririx.CDR.CodeEnforcement.CaseProcessStatePopupApplet",
                                     new EventDelegate(OnPopupRuleClosed),
                                     parms);
                    }
                    break;
                case "Welririx.CDR.Building.BuildingApplication":
                    {
                        var type = GetControlValueContaining(GetDecoratedName("ebApplType"));
                        typeCode = type != null ? type.ToString() : "";
                        // Building, Planning, Project and Use each have their own IApplicationType
                        // interface in their own namespace. The same steps repeat with the
                        // matching popup applet.
                        var b = NewComponent<Welririx.CDR.Building.IApplicationType>();
                        if (b != null)
                        {
                            if (!b.IsLoaded)
                            {
                                b.ApplicationType = typeCode;
                                b.Load();
                            }
                            parms[1] = b.ApplicationTypeKey;
                        }
                        result = CallChildApplet("Welririx.CDR.Building.BldgProcessStatePopupApplet",
                                     new EventDelegate(OnPopupRuleClosed),
                                     parms);
                    }
                    break;
                case "Welririx.CDR.Planning.PlanningApplication":
                    {
                        var type = GetControlValueContaining(GetDecoratedName("ebApplType"));
                        typeCode = type != null ? type.ToString() : "";
                        // Planning applications use the planning type interface and the planning
                        // process-state popup.
                        var b = NewComponent<Welririx.CDR.Planning.IApplicationType>();
                        if (b != null)
                        {
                            if (!b.IsLoaded)
                            {
                                b.ApplicationType = typeCode;
                                b.Load();
                            }
                            parms[1] = b.ApplicationTypeKey;
                        }
                        result = CallChildApplet("Welririx.CDR.Planning.PlanProcessStatePopupApplet",
                                     new EventDelegate(OnPopupRuleClosed),
                                     parms);

                    }
                    break;
                case "Welririx.CDR.Project.ProjectApplication":
                    {
                        var type = GetControlValueContaining(GetDecoratedName("ebApplType"));
                        typeCode = type != null ? type.ToString() : "";
                        // Project applications use the project type interface and the project
                        // process-state popup.
                        var b = NewComponent<Welririx.CDR.Project.IApplicationType>();
                        if (b != null)
                        {
                            if (!b.IsLoaded)
                            {
                                b.ApplicationType = typeCode;
                                b.Load();
                            }
                            parms[1] = b.ApplicationTypeKey;
                        }
                        result = CallChildApplet("Welririx.CDR.Project.ProjProcessStatePopupApplet",
                                     new EventDelegate(OnPopupRuleClosed),
                                     parms);
                    }
                    break;
                case "Welririx.CDR.Use.UseApplication":
                    {
                        var type = GetControlValueContaining(GetDecoratedName("ebApplType"));
                        typeCode = type != null ? type.ToString() : "";
                        // Use applications use the use type interface and the use process-state
                        // popup.
                        var b = NewComponent<Welririx.CDR.Use.IApplicationType>();
                        if (b != null)
                        {
                            if (!b.IsLoaded)
                            {
                                b.ApplicationType = typeCode;
                                b.Load();
                            }
                            parms[1] = b.ApplicationTypeKey;
                        }
                        result = CallChildApplet("Welririx.CDR.Use.UseProcessStatePopupApplet",
                                     new EventDelegate(OnPopupRuleClosed),
                                     parms);

                    }
                    break;
                case "Welririx.CDR.BusinessLicense.LicenseApplication":
                    {
                        var type = GetControlValueContaining(GetDecoratedName("ebApplType"));
                        typeCode = type != null ? type.ToString() : "";
                        // Business licenses load an ILicenseType by LicenseType code and pass
                        // LicenseTypeKey instead of an application type key.
                        var b = NewComponent<ILicenseType>();
                        if (b != null)
                        {
                            if (!b.IsLoaded)
                            {
                                b.LicenseType = typeCode;
                                b.Load();
                            }
                            parms[1] = b.LicenseTypeKey;
                        }
                        result = CallChildApplet("Welririx.CDR.BusinessLicense.LicenseProcessStatePopupApplet",
                                     new EventDelegate(OnPopupRuleClosed),
                                     parms);

                    }
                    break;
                default:
                    break;

            }
            return result;
        }
        #endregion


    }
}
