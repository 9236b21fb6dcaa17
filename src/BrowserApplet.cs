using System;
using System.Linq;
using System.Collections;
using System.Web.UI;
using System.Reflection;

using Welririx.CRM;
using Welririx.Core.Integration;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Runtime;
using Welririx.UI.Web.Controls;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Common;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.Core.Validation;
using Welririx.Core.Documents;
using Welririx.Core.Licensing;
using Welririx.Core.ConfigurationNew;
using Welririx.WorkflowNew;
using Welririx.CDR;
using Welririx.UI.Web.Resx;
using Welririx.Core.Data;
using Welririx.Core.Languages;
using Welririx.GIS.CAS;
using Welririx.Core.Permits;

namespace Welririx.GIS
{
    /// <summary>
    /// Map browser page that acts on selected map features: service request actions, application
    /// group membership and asset inspections. The current selection is kept in page state between
    /// opening a popup and applying its result.
    /// </summary>
    public class BrowserApplet : MainMapApplet
    {
        private const string MyWelririxOverrideState = "MyWelririxOverride";
        private const string ComponentListState = "ComponentList";
        private const string _MAPDRAWERID = "MAPDRAWERID";

        // --- Protected Properties ---

        protected override bool AllowInitialMyQueryLoad
        {
            get { return true; }
        }

        protected override bool SetTitleFromMapConfig
        {
            get { return false; }
        }

        /// <summary>
        /// Load the GIS map in the browser. This will load MyWelririx queries unless false is specified.
        /// </summary>
        /// <param name="myWelririx"></param>
        /// <returns></returns>
        public Result InitView(bool myWelririx)
        {
            // Stored before the shared InitView so that InitialLoad can read it and switch the
            // page layout to replace My Welririx.
            SaveStateValue(MyWelririxOverrideState, myWelririx);
            return this.InitView();
        }

        protected override Result ShowMainMapView()
        {
            return SetViewPage(PageUrl);
        }

        protected override void CleanUpStateSettings()
        {
            // Both the layout flag and the saved selection are cleared, so a later visit never
            // acts on a stale selection.
            ClearStateValue(MyWelririxOverrideState);
            ClearStateValue(ComponentListState);

            base.CleanUpStateSettings();
        }

        /// <summary>
        /// The layout change and the map drawer id are set before the base load runs, and the
        /// results of both steps are combined.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result r = Result.Success;

            // Configure browser specific page layout.
            if (GetStateValue(MyWelririxOverrideState) != null && GetStateValue<bool>(MyWelririxOverrideState))
            {
                r = SetupPageToReplaceMyWelririx();
            }

            // This key identifies which map drawer the base map code uses for this page.
            this.SaveStateValue(_MAPDRAWERID, "GIS.BrowserApplet");


            // Use common code to finish the initial load of the map
            r += base.InitialLoad();

            return r;
        }

        // Change page layout for full map browser page.
        private Result SetupPageToReplaceMyWelririx()
        {
            Result r = Result.Success;

            // Show the My Welririx button.  
            Button btnMyWelririx = FindControl<Button>("btnMyWelririx");
            if (btnMyWelririx != null)
            {
                btnMyWelririx.Visible = true;
            }

            // Hide the old Close button, since the map browser page is replacing My Welririx
            Button btnClose = FindControl<Button>("btnClose");
            if (btnClose != null)
            {
                btnClose.Visible = false;
            }

            return r;
        }

        /// <summary>
        /// Calls MyWelririx
        /// </summary>
        /// <returns></returns>
        public Result OnClickMyWelririx()
        {
            // Opens My Welririx as a child of this page, which replaces the old Close button in
            // full-page mode.
            return CallChildApplet("Welririx.MyWelririx.MyWelririxApplet", null, false, true);
        }

        /// <summary>
        /// Show user notification messages
        /// </summary>
        /// <param name="resxString"></param>
        /// <returns></returns>
        private Result ShowMapNotification(string resxString)
        { 
            // Looks up the client map control by this variable name, then asks it to show a toast.
            // The argument is passed as a resource key and is placed inside single quotes
            // unescaped, so it must not contain a quote.
            string controlVarName = "mapMain";
            this.Page.AddCommand(new CmdRenderScript(ControlUtils.GetFindControlScript(controlVarName, controlVarName)));
            this.Page.AddCommand(new CmdRenderScript(controlVarName + ".obj.proposeToast('" + resxString + "');"));

            return Result.Success;
        }
        
        /// <summary>
        /// Inspect the selected versioned service requests
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result OpenInspectToWindow(ComponentList compList)
        {
            // Collects only the numbers of requests that are still open and not yet inspected. For
            // example, if 3 are selected and 1 is resolved, the inspection applet receives 2
            // numbers.
            ArrayList listSrKey = new ArrayList();
            IServiceRequest sr;

            foreach (DictionaryEntry de in compList)
            {
                // The selection is assumed to hold only service requests, and any other type
                // throws an invalid cast.
                sr = (IServiceRequest)de.Value;
                // inspection should not be done if the SR has already been resolved/closed or inspected
                if (!sr.IsResolved && !sr.WasInspected)
                {
                    listSrKey.Add(sr.ServiceRequestNumber);
                }
            }

            // dont show the insp dialog only if all SRs selected are already closed/inspected
            if (listSrKey.Count > 0)
            {
                return CallChildApplet("Welririx.CRM.InspectionApplet", null, listSrKey);
            }
            else
            {
                // no op, notify
                return ShowMapNotification("notscheduled");
            }
        }

        /// <summary>
        /// Assign to button in the Context menu for the GIS editor applet for service requests
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result OpenAssignToWindow(ComponentList compList)
        {
            // The selection is saved in state for UpdateServiceRequest, which runs after the popup
            // closes with an action.
            string srResx = string.Empty;
            Strings.LoadLocalString(ref srResx, this, "AssignInspector");
            return OpenActionWindow(compList, "AssignToPopup.aspx", srResx);
        }

        /// <summary>
        /// Change Priority button in the Context menu for the GIS editor applet for service requests
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result OpenChangePriWindow(ComponentList compList)
        {
            string srResx = string.Empty;
            Strings.LoadLocalString(ref srResx, this, "ChangeServiceRequestPriority");
            return OpenActionWindow(compList, "ChangePriorityPopup.aspx", srResx);
        }
        /// <summary>
        /// Change Responsibility button in the Context menu for the GIS editor applet for service requests
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result OpenChangeRespWindow(ComponentList compList)
        {
            string srResx = string.Empty;
            Strings.LoadLocalString(ref srResx, this, "ChangeServiceRequestResponsibility");
            return OpenActionWindow(compList, "ChangeRespPopup.aspx", srResx);
        }
        /// <summary>
        /// Schedule Inspection button in the Context menu for the GIS editor applet for service requests
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result OpenSchdInspWindow(ComponentList compList)
        {
            string srResx = string.Empty;
            Strings.LoadLocalString(ref srResx, this, "ScheduleInspection");
            return OpenActionWindow(compList, "SchedulePopup.aspx", srResx);
        }

        /// <summary>
        /// Link button in the Context menu for the GIS editor applet for service requests
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result OpenLinkWindow(ComponentList compList)
        {
            string srResx = string.Empty;
            Strings.LoadLocalString(ref srResx, this, "LinkServiceRequests");
            return OpenActionWindow(compList, "LinkSRPopup.aspx", srResx);
        }

        /// <summary>
        /// Called by pressing unlink
        /// Set the child to 0 to indicate unlink
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result UnlinkServiceRequest(ComponentList compList)
        {
            SaveStateValue(ComponentListState, compList);
            // Runs the Link action with 0 straight away, without a popup, on the selection just
            // saved in state.
            return this.UpdateServiceRequest("Link", 0);
        }

        /// <summary>
        /// Wrapper function to set path and open a modal window
        /// </summary>
        /// <param name="compList"></param>
        /// <param name="pageName"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public Result OpenActionWindow(ComponentList compList, string pageName, string title)
        {
            // The selection must be saved before the popup opens, because the OK handlers only
            // pass on the values entered and the update reads the selection back from state.
            SaveStateValue(ComponentListState, compList);
            // The popup path is relative to this applet's page folder. All action popups share the
            // 350 x 306 size.
            return OpenModalWindow(PagePath + "/../../CRM/" + pageName, 350, 306, title);
        }

        /// <summary>
        /// Event handler for click OK in the assign to popup dialog
        /// </summary>
        /// <returns></returns>
        public Result OnAssignTo()
        {
            Result r = Result.Success;
            if (ValidatePageControls())
            {
                // by now, we should be guaranteed that theres a value
                object ebAssignToObj = this.GetControlValue("ebAssignTo");
                object ebScheduleOnObj = this.GetControlValue("ebScheduleOn");
                // if empty, make it the year 1
                if (String.IsNullOrEmpty(ebScheduleOnObj.ToString()))
                    ebScheduleOnObj = NullDefault.DateTimeDefault.ToString();
                r = ClosePopupWithAction("Assign", ebAssignToObj, ebScheduleOnObj);
            }
            return r;
        }

        /// <summary>
        /// Event handler for OK button in the Change Priority popup dialog
        /// </summary>
        /// <returns></returns>
        public Result OnChangePri()
        {
            Result r = Result.Success;
            if (ValidatePageControls())
            {
                // by now, we should be guaranteed that theres a value
                object pri = this.GetControlValue("ebNewPriority");
                // The first argument is the action key that UpdateServiceRequest switches on.
                // These keys must stay matched on both sides.
                r = ClosePopupWithAction("Priority", pri);
            }
            return r;
        }

        /// <summary>
        /// Event handler for OK button in the Change Responsibility popup dialog
        /// </summary>
        /// <returns></returns>
        public Result OnChangeResp()
        {
            Result r = Result.Success;
            if (ValidatePageControls())
            {
                // by now, we should be guaranteed that theres a value
                object resp = this.GetControlValue("ebNewResp");
                r = ClosePopupWithAction("Resp", resp);
            }
            return r;
        }

        /// <summary>
        /// Event handler for OK in the Schedule Inspection popup dialog
        /// </summary>
        /// <returns></returns>
        public Result OnSchedule()
        {
            Result r = Result.Success;
            // should contain a date always, be it a fake date
            if (ValidatePageControls())
            {
                // by now, we should be guaranteed that theres a value
                object dateObj = this.GetControlValue("ebScheduleOn");
                // if empty, make it the year 1
                if (String.IsNullOrEmpty(dateObj.ToString()))
                    dateObj = NullDefault.DateTimeDefault.ToString();

                r = ClosePopupWithAction("Schd", dateObj);
            }
            return r;
        }

        /// <summary>
        /// event handler for OK in the link popup dialog
        /// </summary>
        /// <returns></returns>
        public Result OnLinkSR()
        {
            Result r = Result.Success;
            // should not be null or empty. number should be valid.
            if (ValidatePageControls())
            {
                // shouldnt fail because of validation
                int link = Converter.CastToInt(this.GetControlValue("ebLinkTo"));
                // now, validate for db
                IServiceRequest linkedRequest = NewComponent<IServiceRequest>();
                linkedRequest.ServiceRequestNumber = link;
                r = linkedRequest.LoadByKey();
                // The request number is checked against the database before the popup closes. If
                // it does not exist, the dialog stays open with a message on the field.
                if (r.IsSuccess && !r.IsNoDataFound)
                {
                    // good
                    r = ClosePopupWithAction("Link", link);
                }
                else
                {
                    string message = "";
                    Strings.LoadLocalString(ref message, this, "NotAValidServiceRequest", link.ToString());
                    r = this.SetValidationMessage("ebLinkTo", message);
                }
            }
            return r;
        }

        /// <summary>
        /// Event handler for the Cancel in all popup dialog applets.  Just calls closeModalview() with no action.
        /// </summary>
        /// <returns></returns>
        public Result ClosePopupNoAction()
        {
            return CloseModalView(false);
        }

        /// <summary>
        /// Event handler for all popup applets except cancel, to trigger a completion action close
        /// </summary>
        /// <param name="args"> This will differ depending on the applet that called it. (change pri, change resp, assign, schedule) </param>
        /// <returns></returns>
        public Result ClosePopupWithAction(params object[] args)
        {
            // Closing the popup invokes UpdateServiceRequest with these arguments, in the format
            // action key followed by values.
            return CloseModalView("UpdateServiceRequest", args);
        }

        /// <summary>
        /// Handle the button that closes all the modal windows and calls the service request method with something
        /// </summary>
        /// 
        /// <param name="objParams">The action name followed by its values</param>
        public Result UpdateServiceRequest(params object[] objParams)
        {
            Result r = Result.Success;
            DateTime newDate;
            // basically, this calls the method of the application with the edit boxes value, then closes. its a general purpose thing
            IServiceRequest sr = base.NewComponent<IServiceRequest>();
            if (sr != null)
            {
                ArrayList listSrKey = new ArrayList();
                ComponentList compList = GetStateValue(ComponentListState) as ComponentList;
                IServiceRequest subsr;
                foreach (DictionaryEntry de in compList)
                {
                    subsr = (IServiceRequest)de.Value;
                    listSrKey.Add(subsr.ServiceRequestNumber);
                    }
                
                // An unknown action key matches no case, so nothing is updated, but the success
                // toast still shows.
                string fieldChangeType = objParams[0].ToString();
                switch (fieldChangeType)
                {
                    case "Assign":
                        string inspector = objParams[1].ToString();
                        // The date is parsed from its string form with current culture rules, the
                        // same culture used to format it when the popup closed.
                        newDate = DateTime.Parse(objParams[2].ToString());
                        r = sr.AssignInspector(listSrKey, inspector, newDate);
                        break;
                    case "Resp":
                        string responsibility = objParams[1].ToString();
                        r = sr.ChangeResponsibility(listSrKey, responsibility);
                        break;
                    case "Priority":
                        string priority = objParams[1].ToString();
                        r = sr.ChangePriority(listSrKey, priority);
                        break;
                    case "Schd":
                        newDate = DateTime.Parse(objParams[1].ToString());
                        r = sr.ChangeScheduleStartDateTime(listSrKey, newDate); break;
                    case "Link":
                        string err = "";
                        // This is a bit weird, since its a two step process that's messy
                        // if a 0 selected, unlinks, otherwise links.
                        int linkTo = Converter.CastToInt(objParams[1]);
                        // The error text returned here is not used, and only the Result is
                        // checked.
                        r = sr.LinkServiceRequest(listSrKey, linkTo, out err);
                        break;
                }
                // if theere was a successful update then
                if (r.IsSuccess)
                {
                    // The toast is added only on success. On failure the failed Result is returned
                    // unchanged.
                    r += ShowMapNotification("updatesuccessful");
                }

            }
            return r;
        }
        /// <summary>
        /// Called from the button on the change service request pane
        /// open the popup browser for service requests
        /// </summary>
        /// <returns></returns>
        public Result OpenServiceRequestLookupLite()
        {
            return CallChildApplet("Welririx.CRM.SRLookupLiteApplet", new EventDelegate(this.CallBackDelegate));
        }
        /// <summary>
        /// This sets the textbox value as the new service request number of the selction
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public Result CallBackDelegate(params object[] info)
        {
            Result r = Result.Success;
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState gs = info[0] as GridState;
                // With no row selected, the link field keeps its current value.
                if (gs.SelectedKey != null) // actually selected
                {
                    // no need to get full object, just get selection, then to the text field
                    string strCurRowKey = gs.SelectedKey == null ? null : gs.SelectedKey.ToString();
                    r = this.SetControlValue("ebLinkTo", strCurRowKey);
                }
            }
            return r;
        }

        /// <summary>
        /// Called from the GIS Editor applet Context Menu
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result OnAddToBldgAppGroupFromGIS(ComponentList compList)
        {
            Result r = Result.Success;
            // The selection is saved before the group picker opens, because OnGroupNamePopupClose
            // reads it back from state.
            SaveStateValue(ComponentListState, compList);

            CDRProductFamily familyType = CDRProductFamily.Building;
            // An empty selection opens no picker and returns success.
            if (compList.Count > 0)
            {
                r += CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupNamePopupClose), true, familyType);
            }
            return r;
        }

        /// <summary>
        /// Called from the GIS Editor applet Context Menu
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result OnAddToCaseGroupFromGIS(ComponentList compList)
        {
            Result r = Result.Success;
            SaveStateValue(ComponentListState, compList);
            CDRProductFamily familyType = CDRProductFamily.Case;
           
            if (compList.Count > 0)
            {
                r += CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupNamePopupClose), true, familyType);
            }
            return r;
        }
        /// <summary>
        /// Called from the GIS Editor applet Context Menu
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result OnAddToPlanAppGroupFromGIS(ComponentList compList)
        {
            Result r = Result.Success;
            SaveStateValue(ComponentListState, compList);

            CDRProductFamily familyType = CDRProductFamily.Plan;
            
            if (compList.Count > 0)
            {
                r += CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupNamePopupClose), true, familyType);
            }
            return r;
        }

        /// <summary>
        /// Called from the GIS Editor applet Context Menu
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result OnAddToProjAppGroupFromGIS(ComponentList compList)
        {
            Result r = Result.Success;
            SaveStateValue(ComponentListState, compList);

            CDRProductFamily familyType = CDRProductFamily.Project;

            if (compList.Count > 0)
            {
                r += CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupNamePopupClose), true, familyType);
            }
            return r;
        }
        /// <summary>
        /// Called from the GIS Editor applet Context Menu
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result OnAddToUseAppGroupFromGIS(ComponentList compList)
        {
            Result r = Result.Success;
            SaveStateValue(ComponentListState, compList);

            CDRProductFamily familyType = CDRProductFamily.LandUse;

            if (compList.Count > 0)
            {
                r += CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupNamePopupClose), true, familyType);
            }
            return r;
        }

        /// <summary>
        /// Called from the ApplicationGroupPopupApplet close button
        /// The app groups got shown for a particular family type. The selected applications get added to the selected
        /// application group
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result OnGroupNamePopupClose(params object[] val)
        {
            Result r = Result.Success;
            if (val != null && val.Length > 0 && val[0] is GridState)
            {
                GridState gs = val[0] as GridState;
                if (gs.SelectedRows.Count > 0)
                {
                    // Only the first selected group is used.
                    int appGroupKey = Converter.CastToInt(gs.SelectedRows[0].Cells["ApplicationGroup.ApplicationGroupKey"].Value);
                    ComponentList compList = GetStateValue(ComponentListState) as ComponentList;
                   
                    foreach (DictionaryEntry de in compList)
                    {
                        IComponent comp = (IComponent)de.Value;
                        int appKey = comp.GetProperty<int>("Application.ApplicationKey");
                        IApplicationGroupLink agLink = NewComponent<IApplicationGroupLink>();
                        agLink.Application.ApplicationKey = appKey;
                        agLink.ApplicationGroup.ApplicationGroupKey = appGroupKey;

                        // Links that already exist are skipped. Adding the same application to a
                        // group twice is a no-op.
                        if (agLink.CheckForDuplicate() == false)
                        {
                            // Each Add overwrites the result, so only the outcome of the last
                            // added link is returned.
                            r = agLink.Add();
                        }  // else no op
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Called from the GIS Editor applet MyWelririx open inspections
        /// </summary>
        /// <param name="comp">First selected feature from GIS</param>
        /// <returns></returns>
        public Result OpenCreateAssetInspection(IComponent comp)
        {
            Result r = Result.Success;
            IBaseAsset asset = comp as IBaseAsset;
            if (asset != null)
            {
                string createApp = asset.AssetType.InspectionCreateAppletMoniker;

                // System asset types receive the asset key, while other types receive the asset
                // object. The create applet comes from the asset type.
                if (asset.AssetType.IsSystemType())
                {
                    r = CallChildApplet(createApp, null, asset.AssetKey);
                }
                else
                {
                    r = CallChildApplet(createApp, null, asset.Asset);
                }
            }
            return r;
        }
        /// <summary>
        /// Called from GIS Editor applet for asset inspections
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        public Result UpdateAssetInspections(ComponentList compList)
        {
            Result r = Result.Success;

            // An empty selection does nothing and returns success.
            if (compList.Count > 0)
            {
                IComponent firstComp = compList.First();
                IAssetType assetType = firstComp.GetProperty<IAssetType>("Asset.AssetType");

                //
                // Make sure all selected assets have the same asset type
                //
                bool allSameType = compList.All(x => x.GetProperty<int>("Asset.AssetType.AssetType") == assetType.AssetType);

                // if all same, process
                if (allSameType)
                {
                    // All of the selected assets are of the same type

                    // Check for permit to update each type of inspection found
                    bool hasPermit = true;
                    string inspectionType = "";
                    string accessPath = assetType.GetInspectionAccessPath();

                    foreach (DictionaryEntry de in compList)
                    {
                        // Get an inspection, any inspection
                        IComponent comp = (IComponent)de.Value;
                        inspectionType = comp.GetProperty<string>("InspectionType.InspectionType");

                        // The right path is the asset type path plus inspection type plus
                        // "/Update". The first inspection type that is denied stops the check and
                        // is named in the message.
                        if (CurrentUser.HaveAccRight(accessPath + inspectionType + "/Update") == false)
                        {
                            // no permit.
                            hasPermit = false;
                            break;
                        }
                    }

                    if (hasPermit == true)
                    {
                        r = CallChildApplet("Welririx.AssetManagement.BulkUpdateInspectionApplet", null, compList, assetType.AssetType);
                    }
                    else
                    {
                        r += OpenMessageBox(LoadLocalString("NoPermToUpdateInspection", inspectionType));
                    }
                }
                else
                {
                    r += OpenMessageBox(LoadLocalString("NotTheSameAssetType")); 
                }
            }
            return r;
        }
    }
}
