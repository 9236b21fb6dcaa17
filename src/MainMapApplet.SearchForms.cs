/*
 * Builds the map applet's search interface and sends client script to the map control "mapMain".
 * The selected search type comes from two drop-downs as a moniker. That moniker is mapped either
 * to a suffix for criteria and results .ascx files or to a handler applet, and the chosen controls
 * are loaded into swapped regions and a tab pane. Initial rendering writes the search types panel,
 * the My Queries panel and the last used search type's criteria into one script, which runs when
 * the "afterSearchInit" topic is published. State shared between requests is kept under state
 * keys: the tab pane client ID, the handler applet's moniker and instance, and the IDs of the
 * quick search controls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Registry;
using Welririx.Core.Extensions;
using Welririx.Core.Prefs;
using Welririx.Core.Resources;
using Welririx.Globalization;
using Welririx.Search.Service;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Resources.Styles;
using Welririx.UserContext;

namespace Welririx.GIS
{
    public partial class MainMapApplet : Welririx.UI.Web.ChildVisualApplet
    {
        /// <summary>
        /// Makes the base class's child delegate collection available outside the class.
        /// </summary>
        public VisualDelegateCollection GetChildDelegates()
        {
            return base.ChildDelegates;
        }
        /// <summary>
        /// Facade to void the overload of GetAppletInstance
        /// </summary>
        /// <param name="applet">An initialized VisualApplet object</param>
        /// <param name="appletID">The ID of the new applet</param>
        /// <param name="moniker">The applet moniker required for creating an instance</param>
        /// <returns>A success result.  If method fails returns a failed result with an error</returns>
        public Result GetAppletInstance(out VisualApplet applet, string appletID, string moniker)
        {
            // Builds a new VisualContext from the current page and this applet's context data,
            // with the requested ID and moniker, then passes it to the base overload that creates
            // the applet.
            return GetAppletInstance(out applet, new VisualContext(null, this.Page, null, appletID, moniker, this.VContext.Data));
        }
        /// <summary>
        /// Hands the selected search type to a helper that appends its own criteria to
        /// whereOperatives. Only the application types (code enforcement case, building, planning,
        /// project, use and license) also get unionOperatives. Inspection, asset and unmapped types
        /// match no case and add nothing. The moniker is read without asset subtype resolution, so
        /// an asset subtype never reaches this switch.
        /// </summary>
        private void GatherMiscSearchCriteria(DBOperativeCollection whereOperatives, DBOperativeCollection unionOperatives)
        {
            string searchType = GetSelectedSearchType(false);
            switch (searchType)
            {
                case "Welririx.Property.Address":
                    AdvancedCriteriaAddress.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.Property.Parcel":
                    AdvancedCriteriaParcel.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.Property.PropertyInformation":
                    AdvancedCriteriaProperty.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.CRM.ServiceRequest":
                    AdvancedCriteriaServiceRequest.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.Billing.Account":
                    AdvancedCriteriaBillingAccount.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.WorkManagement.WorkOrder":
                    AdvancedCriteriaWorkOrder.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.CDR.CodeEnforcement.Case":
                    AdvancedCriteriaCaseAppl.GatherMiscSearchCriteria(this, ref whereOperatives, ref unionOperatives);
                    break;
                case "Welririx.CDR.Building.BuildingApplication":
                    AdvancedCriteriaBuildingPermitAppl.GatherMiscSearchCriteria(this, ref whereOperatives, ref unionOperatives);
                    break;
                case "Welririx.CDR.Planning.PlanningApplication":
                    AdvancedCriteriaPlanningAppl.GatherMiscSearchCriteria(this, ref whereOperatives, ref unionOperatives);
                    break;
                case "Welririx.CDR.Project.ProjectApplication":
                    AdvancedCriteriaProjectAppl.GatherMiscSearchCriteria(this, ref whereOperatives, ref unionOperatives);
                    break;
                case "Welririx.CDR.Use.UseApplication":
                    AdvancedCriteriaUseAppl.GatherMiscSearchCriteria(this, ref whereOperatives, ref unionOperatives);
                    break;
                case "Welririx.CDR.BusinessLicense.LicenseApplication":
                    AdvancedCriteriaLicenseAppl.GatherMiscSearchCriteria(this, ref whereOperatives, ref unionOperatives);
                    break;
                case "Welririx.Incident.Incident":
                    AdvancedCriteriaIncident.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.CDR.CodeEnforcement.Review":
                    AdvancedCriteriaCaseReview.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.CDR.Project.Review":
                    AdvancedCriteriaProjectReview.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.CDR.Planning.Review":
                    AdvancedCriteriaPlanningReview.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.CDR.Use.Review":
                    AdvancedCriteriaUseReview.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.CDR.BusinessLicense.Review":
                    AdvancedCriteriaLicenseReview.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
                case "Welririx.CDR.Building.Review":
                    AdvancedCriteriaBuildingPermitReview.GatherMiscSearchCriteria(this, ref whereOperatives);
                    break;
            }
        }
        public Result ShowAdvancedSearchControl(bool searchRequired, bool minimizeCriteria, DBOperativeCollection initialValues)
        {
            Result res = Result.Success;
            CmdSwapView swapView;
            AdvancedSearchForm advancedSearch;
            // For an unmapped ("blank") type, the form comes back with a null Criteria and
            // success. The block below is then skipped, and the method returns success without
            // showing anything.
            res += this.GetAdvancedSearchForm(initialValues, out advancedSearch);
            
            if (res.IsSuccess && advancedSearch.Criteria != null)
            {
                swapView = this.PopulateTabPaneWithSearchForm(minimizeCriteria, advancedSearch);

                if (res.IsSuccess)
                {
                    // A null FormHandler means the form came from .ascx files. Those controls are
                    // preloaded, filled with initialValues and given autocomplete at once.
                    // Otherwise a handler applet owns the form, so its moniker and instance are
                    // stored for later requests, and autocomplete is attached when the criteria
                    // control reaches PreRender.
                    if (advancedSearch.FormHandler == null)
                    {
                        res += swapView.PreloadControlRecursive(advancedSearch.Criteria);
                        res += swapView.PreloadControlRecursive(advancedSearch.Results);
                        SearchUIService.InitializeControlsForSearching(swapView.Content, initialValues);
                        AddAutoComplete(advancedSearch.Criteria);
                    }
                    else
                    {
                        this.SaveStateValue(m_STATE_SEARCHAPPLETHANDLER, new SearchHandlerInfo()
                        {
                            Moniker = advancedSearch.FormHandler.Context.Moniker.MonikerName,
                            Instance = advancedSearch.FormHandler.Context.InstanceId
                        });

                        advancedSearch.Criteria.PreRender += (sender, e) =>
                        {
                            AddAutoComplete(advancedSearch.Criteria);
                        };
                    }
                }

                if (res.IsSuccess)
                {
                    // Grid preferences and the client results panel are applied only when every
                    // earlier step succeeded. searchRequired is passed through to the client.
                    this.SetGridPreferences(advancedSearch.Results);
                    ShowResultsPanel(searchRequired);
                }
            }
            return res;
        }

        /// <summary>
        /// Searches the control's descendants for the first Grid. It applies the saved preferences
        /// for PreferencesPageName to that grid and queues any commands the preference service
        /// returns. If no grid is found, nothing happens.
        /// </summary>
        private void SetGridPreferences(Control control)
        {
            var grid = control.Controls.Cast<Control>().Descendants(c => c.Controls.Cast<Control>())
                               .FirstOrDefault(x => x is Grid) as Grid;
            if (grid != null)
            {
                var preferenceService = GetPreferenceService<ControlPreferenceService>();
                var prefCommands = preferenceService.ApplyPreferences(PreferencesPageName, grid);
                if (prefCommands != null)
                {
                    Page.AddCommand(prefCommands);
                }
            }
        }

        /// <summary>
        /// Renders client-side function to control search results display.
        /// </summary>
        /// <param name="searchRequired"></param>
        private void ShowResultsPanel(bool searchRequired)
        {
            const string mapControl = "mapMain";
            this.Page.AddCommand(new CmdRenderScript(ControlUtils.GetFindControlScript(mapControl, mapControl)));
            // bool.ToString gives "True" or "False", so it is lowercased to form a valid
            // JavaScript literal.
            this.Page.AddCommand(new CmdRenderScript("cview.document.getElementById('mapMain').obj.showResultsPanel( " + searchRequired.ToString().ToLower() + " );"));
        }
        /// <summary>
        /// Swaps the "searchResults" region to the base results control and records the tab pane's
        /// client ID in state. It then puts the criteria on the first tab and the results on the
        /// second. The code assumes "tpSearchResults" exists and has at least two pages. When
        /// minimizeCriteria is set, the results tab is selected.
        /// </summary>
        private CmdSwapView PopulateTabPaneWithSearchForm(bool minimizeCriteria, MainMapApplet.AdvancedSearchForm advancedSearch)
        {
            CmdSwapView swapView;
            this.SwapView("searchResults", PagePath + "/Search/SearchResultsBase.ascx", out swapView).Assert("Unable to swap the base tab contents");

            // accidentally saved from prev search.  Throw it away.
            this.ClearStateValue(m_STATE_SEARCHAPPLETHANDLER);

            var tabPane = swapView.Content.FindControl("tpSearchResults") as TabPane;
            this.SaveStateValue(m_STATE_TABPANEID, tabPane.ClientID);
            tabPane.EnablePreferences = false;
            tabPane.Pages[0].Content = advancedSearch.Criteria;
            tabPane.Pages[1].Content = advancedSearch.Results;

            if (minimizeCriteria)
            {
                tabPane.Current = tabPane.Pages[1];
            }
            return swapView;
        }
        /// <summary>
        /// Decides how the advanced form is built. "Welririx.AssetManagement.Asset" maps to a
        /// handler applet, so no .ascx is loaded. "Welririx.CRM.ServiceRequest" maps to
        /// "ServiceRequest" and loads AdvancedCriteriaServiceRequest.ascx and
        /// ResultsGridServiceRequest.ascx. Any unmapped moniker yields "blank" and leaves both
        /// controls null. The method always returns success.
        /// </summary>
        private Result GetAdvancedSearchForm(DBOperativeCollection initialOperatives, out AdvancedSearchForm searchForm)
        {
            searchForm = new AdvancedSearchForm();
            
            string selectedMoniker = GetSelectedSearchType(false);
            var searchTypeFileName = GetSearchTypeFileNameFromMoniker(selectedMoniker);
            var appletMoniker = GetAdvancedSearchAppletMoniker(selectedMoniker);

            if (!string.IsNullOrWhiteSpace(appletMoniker))
            {
                this.CreateFormFromHandler(appletMoniker, searchForm, initialOperatives);
            }
            else if (string.Compare(searchTypeFileName, "blank", true) != 0)
            {
                // The file name suffix is compared case-insensitively against "blank" above, so
                // only mapped types reach these loads.
                searchForm.Criteria = this.Page.LoadControl(PagePath + "/Search/AdvancedCriteria" + searchTypeFileName + ".ascx");
                searchForm.Results = this.Page.LoadControl(PagePath + "/Search/ResultsGrid" + searchTypeFileName + ".ascx");                
            }
            return Result.Success;
        }

        /// <summary>
        /// Only "SIMPLE" and "ADVANCED" actions are checked, and only when asset inspection is the
        /// selected type. Every other combination succeeds.
        /// </summary>
        private Result ValidateSearchAction(string searchType)
        {
            var result = Result.Success;
            if (searchType == "SIMPLE" || searchType == "ADVANCED")
            {
                var selectedMoniker = this.GetSelectedSearchType(false);
                if (!string.IsNullOrWhiteSpace(selectedMoniker) && selectedMoniker == "Welririx.AssetManagement.AssetInspection")
                {                    
                    result = this.CheckAssetInspectionTypeCode();
                }
            }
            return result;
        }

        private Result CheckAssetInspectionTypeCode()
        {
            var result = Result.Success;
            var inspectionTypeCode = 0;
            // If the control value is missing, is not a string or does not parse, TryParse fails
            // and an error is returned. A parsed value of 1 or less also fails. For example, "1"
            // gives the localized AssetTypeRequired error, while "2" succeeds.
            if (!int.TryParse(GetControlValueContaining(m_AssetInspectionTypeCodeControl) as string, out inspectionTypeCode) || inspectionTypeCode <= 1)
            {
                var errorMessage = LoadLocalString("AssetTypeRequired");
                result = new Result(0, ResultSeverity.Error, errorMessage);
            }
            return result;
        }

        private void CreateFormFromHandler(string appletHandler, MainMapApplet.AdvancedSearchForm searchForm, DBOperativeCollection initialOperatives)
        {
            //Make sure any old instances represented by this handler are removed before adding a new one.
            this.ChildDelegates.Cast<VisualDelegate>().ToList().ForEach(d =>
            {
                if (d.Moniker == appletHandler)
                {
                    this.RemoveChild(d.AppletID);
                }
            });

            // Only these two handler monikers create an applet. Any other moniker only removes old
            // instances and leaves the form empty.
            if (appletHandler == "Welririx.AssetManagement.AssetLookupApplet")
            {
                this.CreateAssetLookupApplet(appletHandler, searchForm, initialOperatives);
            }
            else if (appletHandler == "Welririx.AssetManagement.LookupServiceInspApplet")
            {
                this.CreateAssetInspectionLookupApplet(appletHandler, searchForm, initialOperatives);
            }
        }

        /// <summary>
        /// Returns the handler applet for the two asset search types, and null for every other
        /// moniker. A null result tells GetAdvancedSearchForm to load .ascx files instead.
        /// </summary>
        private string GetAdvancedSearchAppletMoniker(string selectedMoniker)
        {
            if (selectedMoniker == "Welririx.AssetManagement.Asset")
            {
                return "Welririx.AssetManagement.AssetLookupApplet";
            }
            else if(selectedMoniker == "Welririx.AssetManagement.AssetInspection")
            {
                return "Welririx.AssetManagement.LookupServiceInspApplet";
            }
            return null;
        }

        /// <summary>
        /// Controls the search bar buttons selectability
        /// </summary>
        /// <param name="bState">True to enable the buttons, false to disable</param>
        /// <returns>Result of success</returns>
        private Result EnableSearchButtons(bool bState, List<Command> commands)
        {
            // Always returns success. Each script command is queued on the page and also appended
            // to commands, so a caller such as SetInitialSearchTypeCriteria can take the commands
            // back off the page and render them elsewhere.
            Result result = Result.Success;

            const string mapControl = "mapMain";
            var cmdSetScript = new CmdRenderScript(ControlUtils.GetFindControlScript(mapControl, mapControl));
            this.Page.AddCommand(cmdSetScript);

            // Convert.ToInt16 turns the bool into 1 or 0, which is passed to the client method.
            CmdRenderScript cmdClassScript = new CmdRenderScript("cview.document.getElementById('mapMain').obj.enableSearchButtons(" + Convert.ToInt16(bState) + " );");
            this.Page.AddCommand(cmdClassScript);
            commands.Add(cmdSetScript);
            commands.Add(cmdClassScript);
            
            return result;
        }

        /// <summary>
        /// Maps a moniker to the suffix used in the SearchCriteria, AdvancedCriteria and
        /// ResultsGrid .ascx names. An unlisted or null moniker keeps the default "blank". The
        /// inspection types have suffixes here but no case in GatherMiscSearchCriteria.
        /// </summary>
        string GetSearchTypeFileNameFromMoniker(string selectedMoniker)
        {
            string name = "blank";

            switch (selectedMoniker)
            {
                case "Welririx.WorkManagement.WorkOrder":
                    name = "WorkOrder";
                    break;

                case "Welririx.CRM.ServiceRequest":
                    name = "ServiceRequest";
                    break;

                case "Welririx.CDR.CodeEnforcement.Inspection":
                    name = "CaseInsp";
                    break;

                case "Welririx.CDR.CodeEnforcement.Case":
                    name = "CaseAppl";
                    break;

                case "Welririx.CDR.CodeEnforcement.Review":
                    name = "CaseReview";
                    break;

                case "Welririx.Billing.Account":
                    name = "BillingAccount";
                    break;

                case "Welririx.Property.Address":
                    name = "Address";
                    break;

                case "Welririx.Property.PropertyInformation":
                    name = "Property";
                    break;

                case "Welririx.Property.Parcel":
                    name = "Parcel";
                    break;

                case "Welririx.CDR.Building.BuildingApplication":
                    name = "BuildingPermitAppl";
                    break;

                case "Welririx.CDR.Building.Inspection":
                    name = "BuildingPermitInsp";
                    break;

                case "Welririx.CDR.Building.Review":
                    name = "BuildingPermitReview";
                    break;

                case "Welririx.AssetManagement.Asset":
                    name = "Asset";
                    break;

                case "Welririx.AssetManagement.AssetInspection":
                    name = "AssetInspection";
                    break;

                case "Welririx.CDR.BusinessLicense.LicenseApplication":
                    name = "LicenseAppl";
                    break;

                case "Welririx.CDR.BusinessLicense.Inspection":
                    name = "LicenseInsp";
                    break;

                case "Welririx.CDR.BusinessLicense.Review":
                    name = "LicenseReview";
                    break;

                case "Welririx.CDR.Planning.PlanningApplication":
                    name = "PlanningAppl";
                    break;

                case "Welririx.CDR.Planning.Inspection":
                    name = "PlanningInsp";
                    break;

                case "Welririx.CDR.Planning.Review":
                    name = "PlanningReview";
                    break;

                case "Welririx.CDR.Project.ProjectApplication":
                    name = "ProjectAppl";
                    break;

                case "Welririx.CDR.Project.Inspection":
                    name = "ProjectInsp";
                    break;

                case "Welririx.CDR.Project.Review":
                    name = "ProjectReview";
                    break;

                case "Welririx.CDR.Use.UseApplication":
                    name = "UseAppl";
                    break;

                case "Welririx.CDR.Use.Inspection":
                    name = "UsePermitInsp";
                    break;

                case "Welririx.CDR.Use.Review":
                    name = "UseReview";
                    break;

                case "Welririx.Incident.Incident":
                    name = "Incident";
                    break;
            }
            return name;
        }

        /// <summary>
        /// Get the selected moniker from the dropped down list
        /// </summary>
        /// <returns>The selected moniker</returns>
        private string GetSelectedSearchType(bool fullyResolveAssetType = false)
        {
            // A non-blank value in "ddbOtherRecords" takes priority. An empty value or any casing
            // of "blank" falls back to "ddbCommonItems".
            var selectedMoniker = (string)this.GetControlValueContaining("ddbOtherRecords");
            if (string.Compare(selectedMoniker, "blank", true) == 0 || string.IsNullOrEmpty(selectedMoniker))
            {
                selectedMoniker = (string) this.GetControlValueContaining("ddbCommonItems");
            }

            // Only with fullyResolveAssetType set does the generic asset moniker get replaced. The
            // replacement comes from the quick search type code: if that code parses as an integer
            // and maps to a moniker, the more specific moniker is used; otherwise the generic one
            // is kept.
            if (fullyResolveAssetType && selectedMoniker == "Welririx.AssetManagement.Asset")
            {
                var assetTypeCode = this.GetControlValueContaining("SearchEdit_acQuickSearchtypecodeEB");
                int typeCode;
                if (assetTypeCode != null &&
                    Int32.TryParse(assetTypeCode.ToString(), out typeCode))
                {
                    var moniker = Welririx.AssetManagement.BaseClassUtil.GetAssetMonikerFromTypeCode(typeCode);

                    if (moniker != null)
                        selectedMoniker = moniker;
                }
            }

            return selectedMoniker;
        }

        private Result ProcessSelectedSearchType(string selectedMoniker)
        {
            // Runs the full version and discards the commands it collects; they are still queued
            // on the page.
            return ProcessSelectedSearchType(selectedMoniker, new List<Command>());
        }

        /// <summary>
        /// Gets the correct search criteria control and loads it into the search criteria commandset
        /// </summary>
        /// <param name="selectedMoniker">The moniker of the selected search type</param>
        /// <returns>Result of success</returns>
        private Result ProcessSelectedSearchType(string selectedMoniker, List<Command> commands)
        {
            // A null list is rejected. Callers that render the commands themselves rely on
            // receiving them here.
            Result result = Result.Success;
            if (commands == null)
            {
                throw new ArgumentException("Invalid command list for search type selection");
            }
            CmdSwapView swapView;
            // The stored quick search control IDs are cleared first, so a blank or failed swap
            // never leaves IDs from the previous type.
            this.ClearStateValue(m_STATE_QUICKSEARCHCONT);
            string searchTypeFileName = GetSearchTypeFileNameFromMoniker(selectedMoniker);

            // The swap runs even for "blank", loading SearchCriteriablank.ascx. The swap command
            // is added to the list whether or not it succeeded.
            result += this.SwapView("searchCriteria", PagePath + "/Search/SearchCriteria" + searchTypeFileName + ".ascx", out swapView);
            commands.Add(swapView);
            if (result.IsSuccess && searchTypeFileName.ToLower() != "blank")
            {
                result += swapView.PreloadChildControlsRecursive();

                if (result.IsSuccess)
                {
                    this.EnableSearchButtons(true, commands);
                    SearchUIService.InitializeControlsForSearching(swapView.Content);
                    // The command list is passed to autocomplete only when the applet is in a view
                    // page. Otherwise null is passed.
                    AddAutoComplete(swapView.Content,
                        base.InViewPage ? commands : null);

                    // Collects the client IDs of every ISearchableControl in the criteria. The
                    // first one gets focus, and the full list is stored under
                    // m_STATE_QUICKSEARCHCONT.
                    var searchableControlIds = (from singleControl in swapView.Content.Controls.Cast<Control>().Descendants(c => c.Controls.Cast<Control>())
                                        where singleControl is ISearchableControl && singleControl != null
                                        select singleControl.ClientID);
                    if (searchableControlIds.Count() > 0)
                    {
                        Page.AddCommand(new CmdSetFocus(searchableControlIds.ToList()[0]));
                    }
                    
                    this.SaveStateValue(m_STATE_QUICKSEARCHCONT, searchableControlIds.ToList());
                }
            }
            else
            {
                // Reached for "blank" or when the swap or preload failed, so the client search
                // buttons are disabled.
                this.EnableSearchButtons(false, commands);
            }

            return result;
        }

        /// <summary>
        /// Wraps cb in a handler for topic. The handler is registered once dojoConfig is ready and
        /// dojo/topic has loaded. Doubled braces in the format string emit literal braces. topic
        /// goes inside single quotes, and cb is inserted as raw script.
        /// </summary>
        private string Subscribe(string topic, string cb)
        {
            var builder = new StringBuilder();
            builder.AppendLine("dojoConfig.ready(function() {");
            builder.AppendLine("require(['dojo/topic'], function (topic) {");
            builder.AppendFormat("topic.subscribe('{0}', function() {{ {1}; }});\n", topic, cb);
            builder.AppendLine("});");
            builder.AppendLine("});");
            return builder.ToString();
        }

        /// <summary>
        /// Renders the initial search type and criteria information,  
        /// types are subscribed to the allAppletsLoaded event and will only render after all applets complete.
        /// </summary>
        /// <returns>Success result, or failed result on error</returns>
        private Result RenderInitialSearchInformation(List<MarkerRequest> requests)
        {
            // The cast needs the page to be the Welririx page type. Setting ContainsSwappableItems
            // lets the swap commands rendered below work on this page.
            var p = (Welririx.UI.Web.Controls.Page)this.Page;
            p.ContainsSwappableItems = true;
            Result result = Result.Success;
            var script = new StringBuilder();
            // All three panels write into the same StringBuilder through this writer, using the
            // invariant culture. Each step runs only if the previous one succeeded.
            var writer = new HtmlTextWriter(new StringWriter(script, CultureInfo.InvariantCulture));
            result = this.RenderSearchTypesPanel(writer);

            if (result.IsSuccess)
            {
                result = this.RenderMyQueriesPanel(writer, requests);
            }

            if (result.IsSuccess)
            {
                result = this.SetInitialSearchTypeCriteria(writer);
            }

            if (result.IsSuccess)
            {
                // The combined script is not run directly. It runs when the client publishes
                // "afterSearchInit".
                result = this.Page.AddCommand(new CmdRenderScript(Subscribe("afterSearchInit", script.ToString())));
            }
            return result;
        }

        /// <summary>
        /// Restores the search type saved in GISPreferences.LastSearchType. When that preference is
        /// empty or whitespace, nothing is rendered and the method succeeds.
        /// </summary>
        private Result SetInitialSearchTypeCriteria(HtmlTextWriter htw)
        {
            var result = Result.Success;
            if (!string.IsNullOrWhiteSpace(GISPreferences.LastSearchType))
            {
                var commands = new List<Command>();
                result += ProcessSelectedSearchType(GISPreferences.LastSearchType, commands);
                // Each collected command is removed from the page queue and rendered into the
                // deferred script instead, so it runs with the rest of the initial search script.
                // A swap command also shrinks "nullAssetAppletOuter" to 1px high when that
                // container is present.
                commands.ForEach(x =>
                {
                    if (x is CmdSwapView)
                    {
                        var nullAsset = FindControl("nullAssetAppletOuter") as HtmlContainerControl;
                        if (nullAsset != null)
                        {
                            nullAsset.Style["height"] = "1px";
                        }
                    }
                    this.Page.Commands.Items.Remove(x);
                    x.RenderControl(htw);
                });
            }
            return result;
        }

        /// <summary>
        /// Builds the My Queries panel as a swap command parented to the page's command set. The
        /// command is added to the page's controls while it is preloaded and rendered, then removed
        /// on both the success and failure paths.
        /// </summary>
        private Result RenderMyQueriesPanel(HtmlTextWriter htw, List<MarkerRequest> requests)
        {
            Result result = Result.Success;
            var cmdMyQueries = new CmdSwapView("myQueries", PagePath + "/Search/MyQueries.ascx", this.VContext.Moniker.MonikerName, this.VContext.InstanceId, false)
            {
                Parent = Page.Commands,
                Page = this.Page,
            };

            this.Page.Controls.Add(cmdMyQueries);
            result += cmdMyQueries.PreloadChildControls();
            if (result.IsSuccess)
            {               
                // The user's query list drives the form setup, the client addMyQueries call and
                // the optional initial load below.
                var myQueryList = MyWelririxMapQuery.GetMyQueryList(this.CurrentUser, GISPreferences);
                result = InitializeFormForMyQueries(cmdMyQueries, myQueryList);
                cmdMyQueries.RenderControl(htw);
                this.Page.Controls.Remove(cmdMyQueries);
                RenderMyQueriesCommand(myQueryList, htw);
                if (result.IsSuccess && AllowInitialMyQueryLoad)
                {
                    // When initial loading is allowed, the queries flagged ShowOnLoad are
                    // processed with NullDefault.DateTimeDefault as both ends of the date range.
                    // Marker requests are appended to requests.
                    var showOnLoadQueryIds = from q in myQueryList
                                     where q.ShowOnLoad
                                     select q.ID;
                    result += ProcessMyQueryItems(showOnLoadQueryIds.ToList(), NullDefault.DateTimeDefault, NullDefault.DateTimeDefault, requests);
                }
            }
            else
            {
                this.Page.Controls.Remove(cmdMyQueries);
            }
            return result;
        }

        /// <summary>
        /// Writes a call to addMyQueries with an object of the form {items:[...]}. A comma goes
        /// before every item except the first; for example, two queries give "{...},{...}". Strings
        /// are quoted with JSUtils.Quote, and booleans are lowercased to JavaScript literals. An
        /// empty list writes nothing.
        /// </summary>
        private void RenderMyQueriesCommand(List<MyWelririxMapQuery> myQueryList, HtmlTextWriter htw)
        {
            if (myQueryList.Count == 0) return;
            const string mapControl = "mapMain";
            var cmdSetScript = new CmdRenderScript(ControlUtils.GetFindControlScript(mapControl, mapControl));
            cmdSetScript.RenderControl(htw);

            bool bFirst = true;
            htw.WriteLine("cview.document.getElementById('mapMain').obj.addMyQueries( ");
            htw.WriteLine("{items:[");
            foreach (MyWelririxMapQuery q in myQueryList)
            {
                if (!bFirst)
                    htw.Write(",");
                bFirst = false;
                htw.WriteLine("{");
                htw.Write(string.Format("id:{0},", JSUtils.Quote(q.ID.ToString())));
                htw.Write(string.Format("displayName:{0},", JSUtils.Quote(q.DisplayName)));
                htw.Write(string.Format("desc:{0},", JSUtils.Quote(q.Description)));
                // showInitial is forced to false when initial loading is off, matching the
                // server-side skip in RenderMyQueriesPanel.
                htw.Write(string.Format("showInitial:{0},", AllowInitialMyQueryLoad ? q.ShowOnLoad.ToString().ToLower() : "false"));
                htw.Write(string.Format("dateFilter:{0},", q.AllowDateFilter.ToString().ToLower()));
                htw.Write(string.Format("showDetails:{0}", q.ShowDetailsLink.ToString().ToLower()));
                htw.WriteLine("}");
            }
            htw.WriteLine("]}");
            htw.WriteLine(" ); ");
        }

        private Result InitializeFormForMyQueries(CmdSwapView cmdMyQueries, List<MyWelririxMapQuery> myQueryList)
        {
            var result = Result.Success;

            var btnMyQuerySearch = cmdMyQueries.Content.FindControl("btnMyQuerySearch") as Button;
            var srMyQueryDateRange = cmdMyQueries.Content.FindControl("srMyQuerySearchRange") as SearchRange;

            // The date range control is removed unless at least one query allows date filtering.
            // For example, with three queries and none allowing it, the range is removed. An empty
            // list also removes it.
            var hideSearchRange = !(myQueryList.FindAll(x => x.AllowDateFilter).Count > 0 && myQueryList.Count > 0);
            if (hideSearchRange && srMyQueryDateRange != null)
            {
                cmdMyQueries.Content.Controls.Remove(srMyQueryDateRange);
            }

            // With no queries, the empty-list label is shown and the search button is hidden. Each
            // control is skipped if the panel does not contain it. The method always returns
            // success.
            if (myQueryList.Count == 0)
            {
                var myQueriesEmpty = cmdMyQueries.Content.FindControl("lblMyQueriesEmpty") as Welririx.UI.Web.Controls.Label;
                if (myQueriesEmpty != null)
                {
                    myQueriesEmpty.Visible = true;
                }
                if (btnMyQuerySearch != null)
                {
                    btnMyQuerySearch.Visible = false;
                }
            }
            return result;
        }
    }
}
