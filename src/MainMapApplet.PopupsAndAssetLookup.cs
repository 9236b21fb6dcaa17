/*
 * Opens lookup popups for fields on the map's search criteria, then writes the chosen value back
 * into the field that opened the popup. It also builds an asset lookup search form out of swap
 * views. Each popup opener stores VContext.SourceID in session under SessionPopupSource before it
 * opens its child applet or search. The close handlers only act while that entry exists, and they
 * remove it once they have read it. Asset lookup setup must run in a fixed order: preload the
 * criteria and results views, load the lookup applet from the preloaded header, then rearrange the
 * remaining swap content into the form.
 */
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Extensions;
using Welririx.Entity.Data;
using Welririx.Search.Service;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using MapObjects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.GIS
{
    public partial class MainMapApplet : Welririx.UI.Web.ChildVisualApplet
    {
        #region basic popup functions

        /// <summary>
        /// Chooses a status code popup from the selected search type. When an application type (or,
        /// for code enforcement, a case type) is entered, it opens that module's type-specific
        /// status code applet, passing the type. Otherwise it falls back to a system search over
        /// the module's status code component. A search type that matches no case opens nothing and
        /// returns Success.
        /// </summary>
        public Result OnApplicationStatusPopup()
        {
            Result functionResult = Result.Success;

            object applType = this.GetControlValueContaining("ebApplType");
            // A missing control value becomes an empty string here, so the Length checks below
            // send it to the system search branch.
            string applicationType = applType != null ? applType.ToString() : "";
            string searchType = this.GetSelectedSearchType(false);
            // Records which control launched the popup so that OnPopupRuleClosed can write the
            // selection back into it. It must be set before the child applet opens.
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            switch (searchType)
            {
                // Code enforcement reads its own EBCaseType control instead of the shared
                // application type value.
                case "Welririx.CDR.CodeEnforcement.Case":
                    // A missing case type field gives an empty string, as applType does above.
                    string caseType = Convert.ToString(this.GetControlValueContaining("EBCaseType"));
                    if ((caseType != null) && caseType.Length > 0)
                    {
                        functionResult = CallChildApplet(
                            "Welririx.CDR.CodeEnforcement.CaseStatusCodeAppPopupApplet",
                            new EventDelegate(this.OnPopupRuleClosed),
                            true,
                            caseType,
                            true);
                    }
                    else
                    {
                        functionResult = this.SystemPopupSearch(
                            "Welririx.CDR.CodeEnforcement.StatusCode",
                            "StatusCode.Code",
                            new  EventDelegate(this.OnPopupRuleClosed));
                    }
                    break;
                case "Welririx.CDR.Building.BuildingApplication":
                    if ((applicationType != null) && applicationType.Length > 0)
                    {
                        functionResult = CallChildApplet(
                            "Welririx.CDR.Building.BldgStatusCodeAppPopupApplet",
                            new EventDelegate(this.OnPopupRuleClosed),
                            true,
                            applicationType,
                            true);
                    }
                    else
                    {
                        functionResult = this.SystemPopupSearch(
                            "Welririx.CDR.Building.StatusCode",
                            "StatusCode.Code",
                            new  EventDelegate(this.OnPopupRuleClosed));
                    }
                    break;
                case "Welririx.CDR.Planning.PlanningApplication":
                    if ((applicationType != null) && applicationType.Length > 0)
                    {
                        functionResult = CallChildApplet(
                            "Welririx.CDR.Planning.PlanStatusCodeAppPopupApplet",
                            new EventDelegate(this.OnPopupRuleClosed),
                            true,
                            applicationType,
                            true);
                    }
                    else
                    {
                        functionResult = this.SystemPopupSearch(
                            "Welririx.CDR.Planning.StatusCode",
                            "StatusCode.Code",
                            new  EventDelegate(this.OnPopupRuleClosed));
                    }
                    break;
                case "Welririx.CDR.Project.ProjectApplication":
                    if ((applicationType != null) && applicationType.Length > 0)
                    {
                        functionResult = CallChildApplet(
                            "Welririx.CDR.Project.ProjStatusCodeAppPopupApplet",
                            new EventDelegate(this.OnPopupRuleClosed),
                            true,
                            applicationType,
                            true);
                    }
                    else
                    {
                        // Project is the only module here that searches the ProjectStatus
                        // component and binds ProjectStatusCode.Code instead of StatusCode.Code.
                        functionResult = this.SystemPopupSearch(
                            "Welririx.CDR.Project.ProjectStatus",
                            "ProjectStatusCode.Code",
                            new  EventDelegate(this.OnPopupRuleClosed));
                    }
                    break;
                case "Welririx.CDR.Use.UseApplication":
                    if ((applicationType != null) && applicationType.Length > 0)
                    {
                        functionResult = CallChildApplet(
                            "Welririx.CDR.Use.UseStatusCodeAppPopupApplet",
                            new EventDelegate(this.OnPopupRuleClosed),
                            true,
                            applicationType,
                            true);
                    }
                    else
                    {
                        functionResult = this.SystemPopupSearch(
                            "Welririx.CDR.Use.StatusCode",
                            "StatusCode.Code",
                            new  EventDelegate(this.OnPopupRuleClosed));
                    }
                    break;
                case "Welririx.CDR.BusinessLicense.LicenseApplication":
                    if ((applicationType != null) && applicationType.Length > 0)
                    {
                        functionResult = CallChildApplet(
                            "Welririx.CDR.BusinessLicense.LicenseStatusCodeAppPopupApplet",
                            new EventDelegate(this.OnPopupRuleClosed),
                            true,
                            applicationType,
                            true);
                    }
                    else
                    {
                        functionResult = this.SystemPopupSearch(
                            "Welririx.CDR.BusinessLicense.StatusCode",
                            "StatusCode.Code",
                            new  EventDelegate(this.OnPopupRuleClosed));
                    }
                    break;
            }
            return functionResult;
        }

        /// <summary>
        /// Each of the application list popups below follows the same pattern: a single true
        /// parameter, the source control stored in session, then the child applet opened with
        /// OnPopupRuleClosed as the close handler.
        /// </summary>
        public Result ProjectApplicationsPopup()
        {
            object[] callParams = new object[1];
            callParams[0] = true;
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            return CallChildApplet(
                "Welririx.CDR.Project.ProjApplicationsPopupApplet",
                new EventDelegate(this.OnPopupRuleClosed),
                callParams);
        }

        public Result PlanApplicationsPopup()
        {
            object[] callParams = new object[1];
            callParams[0] = true;
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            return CallChildApplet(
                "Welririx.CDR.Planning.PlanApplicationsPopupApplet",
                new EventDelegate(this.OnPopupRuleClosed),
                callParams);
        }

        /// <summary>
        /// Unlike the list popups, the service request lookup is opened without extra parameters.
        /// </summary>
        public Result OnServiceRequestPopup()
        {
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            return CallChildApplet(
                "Welririx.CRM.SRLookupLiteApplet",
                new  EventDelegate(this.OnPopupRuleClosed));
        }

        public Result CodeEnforcementPopup()
        {
            object[] callParams = new object[1];
            callParams[0] = true;
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            return CallChildApplet(
                "Welririx.CDR.CodeEnforcement.CodeEnforcementPopupApplet",
                new EventDelegate(this.OnPopupRuleClosed),
                callParams);
        }

        public Result CodeEnforcementReviewPopup()
        {
            object[] callParams = new object[1];
            callParams[0] = true;
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            return CallChildApplet(
                "Welririx.CDR.CodeEnforcement.SearchCaseReviewsApplet",
                new EventDelegate(this.OnPopupRuleClosed),
                callParams);
        }

        /// <summary>
        /// Opens a custom search window loaded from a user control under this applet's page path,
        /// not a named child applet. Its selection still goes through OnPopupRuleClosed.
        /// </summary>
        public Result ShowReviewCaseTypePopup()
        {
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            return this.OpenCustomSearchWindow(
                new EventDelegate(this.OnPopupRuleClosed),
                true,
                true,
                this.PagePath + @"/CaseReviewCaseTypePopup.ascx");
        }

        public Result BldgApplicationsPopup()
        {
            object[] callParams = new object[1];
            callParams[0] = true;
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            return CallChildApplet(
                "Welririx.CDR.Building.BldgApplicationsPopupApplet",
                new EventDelegate(this.OnPopupRuleClosed),
                callParams);
        }

        public Result LicenseApplicationsPopup()
        {
            object[] callParams = new object[1];
            callParams[0] = true;
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            return CallChildApplet(
                "Welririx.CDR.BusinessLicense.LicensesPopupApplet",
                new EventDelegate(this.OnPopupRuleClosed),
                callParams);
        }

        public Result UseApplicationsPopup()
        {
            object[] callParams = new object[1];
            callParams[0] = true;
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            return CallChildApplet(
                "Welririx.CDR.Use.UseApplicationsPopupApplet",
                new EventDelegate(this.OnPopupRuleClosed),
                callParams);
        }

        /// <summary>
        /// Reads the application type and license category by their exact decorated names, not by
        /// the Containing lookup used elsewhere. The two values are passed after the number 4.
        /// </summary>
        public Result OnLicenseCategoryPopup()
        {
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            return this.CallChildApplet(
                "Welririx.CDR.BusinessLicense.LicenseFilterCodePopupApplet",
                new EventDelegate(this.OnPopupRuleClosed),
                4,
                this.GetControlValue(this.GetDecoratedName("ebApplType")),
                this.GetControlValue(this.GetDecoratedName("ebLicenseCategory")));
        }

        /// <summary>
        /// The endorsement popup gets two parameters: the true flag and the current application
        /// type.
        /// </summary>
        public Result OnEndorsementTypePopup()
        {
            Result functionResult = Result.Success;
            object[] callParams = new object[2];
            callParams[0] = true;
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            // A missing application type is passed as an empty string.
            callParams[1] = Convert.ToString(this.GetControlValueContaining("ebApplType"));
            // The child applet's Result is combined onto the initial Success with Result's +
            // operator.
            functionResult += this.CallChildApplet(
                "Welririx.CDR.BusinessLicense.LicenseEndorsementPopupApplet",
                new EventDelegate(this.OnPopupRuleClosed),
                callParams);
            return functionResult;
        }

        public Result LicensesPopup()
        {
            object[] callParams = new object[1];
            callParams[0] = true;
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            return CallChildApplet(
                "Welririx.CDR.BusinessLicense.LicensesPopupApplet",
                new EventDelegate(this.OnPopupRuleClosed),
                callParams);
        }

        /// <summary>
        /// Close handler for status popups. It acts only when the first argument is a GridState and
        /// a source control id is still in session. It removes that session entry even when no row
        /// was selected. It scans the cells of the first selected row and writes the value of the
        /// first cell bound to either status code path into the source control. Any other selection
        /// leaves the control unchanged and returns Success.
        /// </summary>
        public Result OnApplicationStatusPopupClose(params object[] info)
        {
            Result functionResult = Result.Success;
            if ((info != null) &&
                (info.Length > 0) &&
                (info[0] is GridState) &&
                this.VContext.Session[this.SessionPopupSource] != null)
            {
                string sourceControlId = this.VContext.Session[this.SessionPopupSource].ToString();
                // The entry is cleared before the selection is checked, so a later close without a
                // stored source does nothing.
                this.VContext.Session.Remove(this.SessionPopupSource);
                GridState popupResults = info[0] as GridState;
                if (popupResults.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridCell cell in popupResults.SelectedRows[0].Cells)
                    {
                        // Cells whose column has no ID are skipped before their binding is
                        // compared.
                        if (cell.Column.ID != null)
                        {
                            if ((cell.Column.Bind.CompareTo("StatusCode.Code") == 0) || (cell.Column.Bind.CompareTo("StatusCodeLink.StatusCode.Code") == 0))
                            {
                                functionResult = this.SetControlValue(sourceControlId, cell.Value.ToString());
                                // Only the first matching cell is used.
                                break;
                            }
                        }
                    }
                }
            }
            return functionResult;
        }

        /// <summary>
        /// General close handler for the popups opened above. When a component moniker is stored in
        /// session, it loads that component by the selected key and writes the component's first ID
        /// column into the source control. Otherwise it writes the selected key itself. For
        /// example, with a moniker stored and SelectedKey 42, the key column is set to 42,
        /// LoadByKey runs, and on success the loaded ID value replaces the control's text.
        /// </summary>
        public Result OnPopupRuleClosed(params object[] info)
        {
            Result functionResult = Result.Success;
            if ((info != null) &&
                (info.Length > 0) &&
                (info[0] is GridState) &&
                this.VContext.Session[this.SessionPopupSource] != null)
            {
                string sourceControlId = (string)this.VContext.Session[this.SessionPopupSource];
                string popupMoniker = (string)this.VContext.Session[this.SessionPopupMoniker];

                //Dispose of these references since they are no longer necessary after the popup is closed.
                this.VContext.Session.Remove(this.SessionPopupSource);
                // The moniker entry is removed together with the source entry, so a moniker stored
                // for one popup cannot affect the next close.
                this.VContext.Session.Remove(this.SessionPopupMoniker);

                GridState popupResults = info[0] as GridState;

                // Both removals above happen even when no key was selected, so cancelling a popup
                // still clears its session state.
                if (popupResults != null && popupResults.SelectedKey != null)
                {
                    if (popupMoniker != null && popupMoniker.Length > 0)
                    {
                        Welririx.Core.Business.IComponent component = ServerApplication.NewComponent(popupMoniker, this.CurrentUser);
                        // A component without key or ID columns leaves the control unchanged, and
                        // the handler still returns Success.
                        if (component.KeyColumns.Count > 0 && component.IDColumns.Count > 0)
                        {
                            component.SetDataValue(component.KeyColumns[0].Column, popupResults.SelectedKey);
                            // The first key column receives the selected key, and LoadByKey's
                            // Result decides whether the control is written.
                            functionResult = component.LoadByKey();

                            if (functionResult.IsSuccess)
                            {
                                // The set result is added to the load result, so both outcomes
                                // reach the caller.
                                functionResult += SetControlValue(
                                    sourceControlId,
                                    Converter.CastToString(component.GetDataValue(component.IDColumns[0].Column)));
                            }
                        }
                    }
                    else
                    {
                        // Without a moniker, the raw key is written through the Containing variant
                        // of SetControlValue, not through the exact id used in the component
                        // branch.
                        functionResult += this.SetControlValueContaining(sourceControlId, popupResults.SelectedKey.ToString());
                    }
                }
            }
            return functionResult;
        }
        #endregion

        /// <summary>
        /// Builds the asset lookup form from two swap views that share the "assetLookup"
        /// destination, this applet's moniker and its instance id. One view loads the criteria
        /// control and the other the results grid. Preloading must come first, because it fills
        /// searchForm.Criteria and Results. AssetLookupInitialLoad searches Criteria for the header
        /// container, and InitializeAssetLookupSearchContent matches swap commands against that
        /// header's AppletId.
        /// </summary>
        private void CreateAssetLookupApplet(string appletHandler, AdvancedSearchForm searchForm, DBOperativeCollection initialOperatives)
        {
            CmdSwapView cmdAssetLookupSwap = new CmdSwapView("assetLookup", this.PagePath + @"/Search/AdvancedCriteriaAsset.ascx", this.VContext.Moniker.MonikerName, VContext.InstanceId, false);
            CmdSwapView cmdAssetLookupResultsSwap = new CmdSwapView("assetLookup", this.PagePath + @"/Search/ResultsGridAsset.ascx", this.VContext.Moniker.MonikerName, VContext.InstanceId, false);

            PreloadAssetLookupContent(searchForm, cmdAssetLookupSwap, cmdAssetLookupResultsSwap);

            var searchHeader = AssetLookupInitialLoad(appletHandler, searchForm, cmdAssetLookupSwap, cmdAssetLookupResultsSwap);

            InitializeAssetLookupSearchContent(searchForm, initialOperatives, searchHeader);
        }

        /// <summary>
        /// Finds the uccAdvancedAssetLookup container inside the preloaded criteria. It gets the
        /// applet instance named by that container's AppletId, using a VisualContext built from
        /// this page's source id, control values and data together with appletHandler. That applet
        /// becomes the form handler. The cast to AssetLookupApplet throws InvalidCastException if
        /// the instance is any other applet type.
        /// </summary>
        private Welririx.UI.Web.Controls.UserControlContainer AssetLookupInitialLoad(string appletHandler, AdvancedSearchForm searchForm, CmdSwapView cmdAssetLookupSwap, CmdSwapView cmdAssetLookupResultsSwap)
        {
            var searchHeader = FindControlChild(cmdAssetLookupSwap.Content, "uccAdvancedAssetLookup") as Welririx.UI.Web.Controls.UserControlContainer;

            VisualApplet lookupApplet;
            VisualApplet.GetAppletInstance(
                                  out lookupApplet,
                                  new Welririx.UI.Web.VisualContext(
                                  this.VContext.SourceID,
                                  this.Page,
                                  this.VContext.ControlValues,
                                  searchHeader.AppletId,
                                  appletHandler,
                                  this.VContext.Data)).Assert("Unable to get the asset lookup applet for searching");
            searchForm.FormHandler = lookupApplet;

            // Criteria controls are prepared for searching before the lookup applet runs its
            // initial load against them.
            SearchUIService.InitializeControlsForSearching(cmdAssetLookupSwap.Content);
            AssetLookupApplet assetLookupApplet = (Welririx.AssetManagement.AssetLookupApplet)lookupApplet;

            AssetLookupInitAndSwapAssetType(assetLookupApplet, searchHeader);

            // Both swap commands are taken off the page's command list once their content has been
            // used.
            Page.Commands.Items.Remove(cmdAssetLookupSwap);
            Page.Commands.Items.Remove(cmdAssetLookupResultsSwap);
            return searchHeader;
        }

        /// <summary>
        /// Reads the quick search type code as an integer. A value above 1 loads the applet without
        /// its default, selects the asset type drop-down item whose lowercased value ends in "/"
        /// plus that number, swaps the criteria to that type and saves state. For example, type 3
        /// matches a value ending in "/3" but not one ending in "/13". A value of 0 or 1, a
        /// non-string value or unparseable text gives the default initial load.
        /// </summary>
        private void AssetLookupInitAndSwapAssetType(AssetLookupApplet assetLookupApplet, UserControlContainer searchHeader)
        {
            string typeCodeControlId = "SearchEdit_acQuickSearchtypecodeEB";
            int type = 0;
            if (int.TryParse(this.GetControlValueContaining(typeCodeControlId) as string, out type) && type > 1)
            {
                assetLookupApplet.InitialLoadExternal(false);
                var assetTypeDropDown = this.FindControl<DropDownBox>("SearchCombo_ddbAssetType");
                // First throws InvalidOperationException when no item ends with the type suffix.
                var assetTypeItem = assetTypeDropDown.Items.Cast<DropDownItem>().First(i => i.Value.ToLower().EndsWith("/" + type));
                assetTypeDropDown.SelectedValue = assetTypeItem.Value;
                assetLookupApplet.SwapContentForAssetType(assetTypeItem.Value).Assert("Unable to swap initial asset type");
                assetLookupApplet.SaveStateExternal();
            }
            else
            {
                assetLookupApplet.InitialLoadExternal(true);
            }
        }

        /// <summary>
        /// The swap commands are added to the page before they are preloaded, and each preload
        /// result is asserted. The preloaded contents become the form's criteria and results, which
        /// the later steps search.
        /// </summary>
        private void PreloadAssetLookupContent(AdvancedSearchForm searchForm, CmdSwapView cmdAssetLookupSwap, CmdSwapView cmdAssetLookupResultsSwap)
        {
            Page.AddCommand(cmdAssetLookupSwap);
            Page.AddCommand(cmdAssetLookupResultsSwap);
            cmdAssetLookupSwap.PreloadChildControlsRecursive().Assert("Preload asset criteria");
            cmdAssetLookupResultsSwap.PreloadChildControlsRecursive().Assert("Preload asset results");
            searchForm.Criteria = cmdAssetLookupSwap.Content;
            searchForm.Results = cmdAssetLookupResultsSwap.Content;
        }

        /// <summary>
        /// Walks a copy of the page commands, so commands can be removed during the walk. Only swap
        /// views belonging to the lookup header's applet are handled. Views whose destination does
        /// not end in SearchParams are preloaded and removed here. The SearchParams view is left
        /// for FormatAssetLookupSearchParams, which preloads and removes it itself. A SearchGrid
        /// view is also moved into the results area.
        /// </summary>
        private void InitializeAssetLookupSearchContent(AdvancedSearchForm searchForm, DBOperativeCollection initialOperatives, UserControlContainer searchBoxHeader)
        {
            Page.Commands.Items.Cast<Command>().ToList().ForEach(x =>
                    {
                        if (x is CmdSwapView && ((CmdSwapView)x).AppletID == searchBoxHeader.AppletId)
                        {
                            CmdSwapView swapCommand = (CmdSwapView)x;

                            if (!swapCommand.Destination.EndsWith("SearchParams"))
                            {
                                swapCommand.PreloadChildControlsRecursive();
                                Page.Commands.Items.Remove(x);
                            }

                            if (swapCommand.Destination.EndsWith("SearchParams"))
                            {
                                FormatAssetLookupSearchParams(searchForm, swapCommand, initialOperatives);
                            }
                            else if (swapCommand.Destination.EndsWith("SearchGrid"))
                            {
                                Welririx.UI.Web.Controls.UserControlContainer resultHeader = FindControlChild(searchForm.Criteria, "uccSearchGrid") as Welririx.UI.Web.Controls.UserControlContainer;

                                // Just before rendering, the results prefix becomes the
                                // container's ClientID up to and including its last underscore.
                                // For example, "a_b_uccSearchGrid" gives "a_b_". A ClientID
                                // without an underscore gives an empty prefix, because -1 + 1 is
                                // 0.
                                resultHeader.PreRender += (cont, e) =>
                                {
                                    ((Welririx.AssetManagement.AssetLookupApplet)searchForm.FormHandler).ResultsControlPrefix =
                                        ((Welririx.UI.Web.Controls.UserControlContainer)(cont)).ClientID.Substring(0,
                                        ((Welririx.UI.Web.Controls.UserControlContainer)(cont)).ClientID.LastIndexOf("_") + 1);
                                };

                                // The grid container is detached from the criteria, given a fixed
                                // 786 by 300 pixel box at the top left that does not follow the
                                // edges, and reattached under the results' assetResults control.
                                resultHeader.Parent.Controls.Remove(resultHeader);
                                resultHeader.Style["top"] = "0px";
                                resultHeader.Style["left"] = "0px";
                                resultHeader.Width = Unit.Pixel(786);
                                resultHeader.Height = Unit.Pixel(300);
                                resultHeader.FollowsRightEdge = false;
                                resultHeader.FollowsBottomEdge = false;

                                // The moved container now points at the swap command's applet and
                                // moniker, not the ones it had in the criteria.
                                resultHeader.AppletId = swapCommand.AppletID;
                                resultHeader.AppletMoniker = swapCommand.Moniker;

                                searchForm.Results.FindControl("assetResults").Controls.Add(resultHeader);
                                // Only the first control of the swap content is placed in the
                                // container, so that content must have at least one child.
                                resultHeader.Controls.Add(swapCommand.Content.Controls[0]);
                            }
                        }
                    });
        }

        /// <summary>
        /// Moves every control of the SearchParams swap content into the criteria's uccSearchParams
        /// container. A list copy is taken first, because adding a control to a new parent takes it
        /// out of the collection being walked. The container is then pointed at the form handler
        /// applet.
        /// </summary>
        private void FormatAssetLookupSearchParams(AdvancedSearchForm searchForm, CmdSwapView swapView, DBOperativeCollection initialOperatives)
        {
            var searchParams = FindControlChild(searchForm.Criteria, "uccSearchParams") as Welririx.UI.Web.Controls.UserControlContainer;

            swapView.Content.Controls.Cast<Control>().ToList().ForEach(searchItem => searchParams.Controls.Add(searchItem));

            searchParams.AppletId = searchForm.FormHandler.VContext.InstanceId;
            searchParams.AppletMoniker = searchForm.FormHandler.VContext.Moniker.MonikerName;

            // Collects every AssetControl at any depth under the moved search parameters.
            var assetControls = searchParams.Controls.Cast<Control>().Descendants(c => c.Controls.Cast<Control>()).Where(assetControl => assetControl is AssetControl).Select(assetControl => (AssetControl)assetControl);

            // Asset controls are formatted with the initial operatives before the content is
            // preloaded into the container.
            assetControls.ExecuteForEach(ac => FormatAssetControlSearchForNetworkAssets(initialOperatives, ac));
            swapView.PreloadControlRecursive(searchParams);

            // The swap command is removed once its content has been preloaded in its new place.
            Page.Commands.Items.Remove(swapView);

            // Each asset control and its direct children switch to static client IDs. Each child's
            // ID is first set to its current ClientID, so the rendered IDs stay the same after the
            // move between containers.
            assetControls.ExecuteForEach(ac =>
                {
                    ac.ClientIDMode = ClientIDMode.Static;
                    foreach (Control childControl in ac.Controls)
                    {
                        childControl.ID = childControl.ClientID;
                        childControl.ClientIDMode = ClientIDMode.Static;
                    }
                });

            // Just before rendering, the criteria prefix is taken from the container's ClientID up
            // to and including its last underscore, the same way as for the results grid. Default
            // roadway criteria are then set from it, and that result is asserted.
            searchParams.PreRender += new EventHandler((cont, e) =>
                    {
                        var searchFormAsset = (AssetLookupApplet)searchForm.FormHandler;

                        searchFormAsset.CriteriaControlPrefix =
                            ((Welririx.UI.Web.Controls.UserControlContainer)(cont)).ClientID.Substring(0,
                            ((Welririx.UI.Web.Controls.UserControlContainer)(cont)).ClientID.LastIndexOf("_") + 1);
                        searchFormAsset.SetDefaultRoadwayAssetCriteria().Assert("Unable to set the roadway UCC id");
                    });

            // Fills edit boxes from the initial operatives. Only boxes with a binding and
            // operatives of the common-ID kind take part. When both names contain a dot, the parts
            // from the first dot onward are compared without regard to case. For example, an
            // operative "Asset.Street" and a box bound to "X.street" both give ".street", so the
            // box gets the operative's value. When several operatives match one box, the last one
            // wins.
            var searchBoxes = searchParams.Controls.Cast<Control>().Descendants(c => c.Controls.Cast<Control>()).Where(box => box is Welririx.UI.Web.Controls.EditBox).Select(box => (Welririx.UI.Web.Controls.EditBox)box);

            foreach (Welririx.UI.Web.Controls.EditBox box in searchBoxes)
            {
                if (!string.IsNullOrEmpty(box.Bind))
                {
                    initialOperatives.ToList().ForEach(delegate(IDOperative op)
                    {
                        if (op is IDOperativeByCommonID)
                        {
                            var acOp = op as IDOperativeByCommonID;

                            if (acOp.QualifiedCommonID.Contains(".") && box.Bind.Contains("."))
                            {
                                string operativeColumn = acOp.QualifiedCommonID.Remove(0, acOp.QualifiedCommonID.IndexOf("."));
                                string boxColumn = box.Bind.Remove(0, box.Bind.IndexOf("."));

                                if (boxColumn.ToLower() == operativeColumn.ToLower())
                                {
                                    box.Text = acOp.Value.ToString();
                                }
                            }
                        }
                    });
                }
            }
        }
    }
}
