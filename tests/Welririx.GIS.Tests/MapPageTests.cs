/*
 * Drives the map page through a simulated browser inside WebHost.Run and checks what it marks on
 * the map, lists in its grids and shows in its messages. The static MapPage helpers open the
 * applet behind the licence and seed its map state. They choose a search type and post handlers
 * with form fields whose full names are read back from the last rendered page in Site.Html. The
 * search type chosen by WithSearchType is kept in a thread-static field and sent with every later
 * Post, so a test calls WithSearchType before Post or Press. Results are read from the MapState
 * held by the "mapMain" control (markers, overlays, extent), from grid states, or from toasts and
 * message boxes in the HTML. The job tests cover one feature each, and the rule tests cover
 * conditions the searches rest on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;
using static Welririx.GIS.Tests.MapPage;

namespace Welririx.GIS.Tests
{
    /// <summary>The map page behind the licence check, used as a browser would (the test names the fields it posts).</summary>
    internal static class MapPage
    {
        /// <summary>
        /// The "list=value" pair for the current search type, set by WithSearchType and appended by
        /// Post to every request; [ThreadStatic] gives each thread its own copy, so tests on
        /// separate threads do not share it. Tests that never call WithSearchType use Site.Post or
        /// the applet's methods directly instead of Post.
        /// </summary>
        [ThreadStatic] private static string s_strType;

        /// <summary>Opens the map (the licence refuses it) and sets the map state its load would have set from what InitView saved.</summary>
        public static MainMapApplet Open(params object[] initArgs)
        {
            // The licence refuses the map, so the page load never builds the map state; the lines
            // below redo that work from the values InitView saved on the applet.
            var applet = Site.OpenBehindLicence<MainMapApplet>(initArgs);
            var app = new MapApplication(applet.CurrentUser);
            // The assert fails the test here if the drawer, item or initial records cannot be
            // turned into a state, rather than later at an empty marker list.
            Assert.True(app.InitMapState(applet.GetStateValue("MAPDRAWERID") as string, applet.GetStateValue("MAPDRAWERITEMID") as string,
                applet.GetStateValue("INITCOMPS") as List<IComponent>, true).IsSuccess);
            // State, Markers and the tests read the map back from this control value.
            applet.SetControlValue("mapMain", app.State);
            return applet;
        }

        /// <summary>Opens the map and chooses a search type, "Welririx." left out (the platform's modules' records are in the other list).</summary>
        public static MainMapApplet WithSearchType(string moniker)
        {
            // Every search-type test starts from the MAIN drawer and its CITY item with no initial
            // records.
            var applet = Open("MAIN", "CITY", new List<IComponent>());
            // Example: "CRM.ServiceRequest" posts "ddbCommonItems=Welririx.CRM.ServiceRequest" to
            // OnSelectSearchType, while "CDR.Building.BuildingApplication" posts
            // "ddbOtherRecords=Welririx.CDR.Building.BuildingApplication" to
            // OnSelectSearchTypeOther.
            bool other = moniker.StartsWith("CDR.");
            s_strType = (other ? "ddbOtherRecords=Welririx." : "ddbCommonItems=Welririx.") + moniker;
            Site.Post(applet, other ? "OnSelectSearchTypeOther" : "OnSelectSearchType", s_strType);
            return applet;
        }

        /// <summary>Posts the page with the chosen search type (its panel posts it with every request).</summary>
        public static void Post(MainMapApplet applet, string handler, params string[] fields)
        {
            // The caller's fields come first and the remembered search type last, copied into a
            // new array; the panel would otherwise not know which criteria form the request
            // belongs to.
            Site.Post(applet, handler, fields.Concat(new[] { s_strType }).ToArray());
        }

        /// <summary>Presses a search button: SIMPLE, ADVANCED, AdvancedSearch, GIS, EXTENT.</summary>
        public static void Press(MainMapApplet applet, string type, params string[] fields) { Post(applet, "OnSearchClick|" + type, fields); }

        /// <summary>"name=value" for the latest input on the page whose name ends in the id (a regex).</summary>
        public static string Field(string id, string value)
        {
            // The id is put into the pattern unescaped, so callers write "\\$" for a literal "$"
            // inside it, as Select and the asset-control fields do. Example: with an input named
            // "searchCriteria_X$ebParcel", Field("ebParcel", "12-001-002") gives
            // "searchCriteria_X$ebParcel=12-001-002".
            MatchCollection names = Regex.Matches(Site.Html, "name=\"([^\"]*\\$" + id + ")\"");
            // The last match is taken so that a name rendered in several panels resolves to the
            // latest one; with no match the index is -1 and the collection throws.
            return names[names.Count - 1].Groups[1].Value + "=" + value;
        }

        public static string Layer(string name) { return Field("ddbGISSearchLayers", name); }

        /// <summary>The posted fields of a grid with these rows selected.</summary>
        public static string[] Select(string grid, params int[] rows)
        {
            // Example: Select("gridSearchResults", 1, 3) gives three fields, an empty "...$rows="
            // followed by "...$sel=1" and "...$sel=3"; with no rows only the empty rows field is
            // posted.
            return new[] { Field(grid + "\\$rows", "") }.Concat(rows.Select(r => Field(grid + "\\$sel", r.ToString()))).ToArray();
        }

        public static MapState State(MainMapApplet applet) { return (MapState)applet.GetControlValue("mapMain"); }

        public static string[] Markers(MainMapApplet applet)
        {
            // Example: a marker of type "Welririx.CRM.ServiceRequest" with key 1002 becomes
            // "ServiceRequest 1002"; the order is the state's marker order.
            return State(applet).Markers.Select(m => m.WelririxType.Split('.').Last() + " " + m.WelririxKey).ToArray();
        }

        /// <summary>The values of the grid's key (or given) column.</summary>
        public static string[] Keys(MainMapApplet applet, string grid = "gridSearchResults", string column = null)
        {
            // The grid is found by a control name that contains the given text, so
            // "gridSearchResults" and "gdGISSearchResults" select different grids.
            var state = (GridState)applet.GetControlValueContaining(grid);
            // A null column falls back to the grid's primary column; each cell value is turned
            // into a string, so keys compare as text.
            return state.Rows.Cast<GridState.GridRow>().Select(r => r.Cells[column ?? state.PrimaryColumn].Value.ToString()).ToArray();
        }

        /// <summary>
        /// The text of the first message box up to its first tag; when there is no box the failed
        /// match yields an empty string, which tests compare against "".
        /// </summary>
        public static string Message() { return Regex.Match(Site.Html, "wx-msgbox[^>]*>([^<]*)").Groups[1].Value; }

        /// <summary>
        /// The word passed to the first proposeToast call, such as "nocriteria"; empty when the
        /// page proposes no toast.
        /// </summary>
        public static string Toast() { return Regex.Match(Site.Html, "proposeToast\\('(\\w+)'\\)").Groups[1].Value; }

        /// <summary>Shows the applet the map opened last and gives what it was given.</summary>
        public static string Child(MainMapApplet applet)
        {
            // Loads the window of the most recently added child delegate, so it must be called
            // right after the handler that opened it.
            Site.Get(AppletHost.Get(applet.GetChildDelegates().Last().AppletID));
            // The lblGiven label shows the arguments the child was opened with, and the tests
            // compare against that text.
            return Regex.Match(Site.Html, "lblGiven\">([^<]*)").Groups[1].Value;
        }

        public static IComponent Record(string moniker, object key)
        {
            // Only the moniker and primary key are set, which is all Markers reads back from the
            // map.
            IComponent c = ServerApplication.NewComponent(moniker, null);
            c.PrimaryKey = key;
            return c;
        }
    }

    /// <summary>The map page's jobs, one test each.</summary>
    public class MapPageJobTests
    {
        [Fact]
        public void EachInitViewFormOpensTheMapWithItsDrawerAndRecords()
        {
            WebHost.Run(() =>
            {
                // With no arguments the map opens on its default drawer, with its title and no
                // markers.
                var applet = Open();
                Assert.Equal("City of Riverton and Lakeside", State(applet).Title);
                Assert.Empty(Markers(applet));
                var records = new List<IComponent> { Record("Welririx.CRM.ServiceRequest", 1002) };
                Assert.Equal(new[] { "ServiceRequest 1002" }, Markers(Open("MAIN", "CITY", records)));
                // The DataSet form: the first table's rows carry the keys and the second argument
                // names their type, so one row with key 1 and the Address moniker gives "Address
                // 1".
                var ds = new DataSet();
                ds.Tables.Add().Columns.Add("Key", typeof(int));
                ds.Tables[0].Rows.Add(1);
                Assert.Equal(new[] { "Address 1" }, Markers(Open(ds, "Welririx.Property.Address")));
                // A "MAIN:PROPERTY" form picks a drawer item and takes direct call items, each
                // with its own moniker and key.
                applet = Open("MAIN:PROPERTY", new ArrayList { new DirectMapDrawerCallItem { Moniker = "Welririx.Property.Parcel", Key = 2 } });
                Assert.Equal("Property", State(applet).Title);
                Assert.Equal(new[] { "Parcel 2" }, Markers(applet));
            });
        }

        [Fact]
        public void ChoosingASearchTypeSwapsInItsCriteriaAndRemembersIt()
        {
            WebHost.Run(() =>
            {
                var applet = WithSearchType("CDR.Building.BuildingApplication");
                Assert.Contains("name=\"searchCriteria_SearchCriteriaBuildingPermitAppl$ebQuickSearchApNumber\"", Site.Html);
                Assert.Contains("enableSearchButtons(1 )", Site.Html);
                // Choosing from the other-records list resets the common-items list to its blank
                // entry.
                Assert.Equal("Blank", applet.GetControlValueContaining("ddbCommonItems"));
                // The choice is saved in the user's GIS preferences.
                Assert.Equal("Welririx.CDR.Building.BuildingApplication", new GISPreferences(applet.CurrentUser.Preferences).LastSearchType);
            });
        }

        [Fact]
        public void QuickSearchMarksTheFoundRecordsOrSaysWhyThereAreNone()
        {
            WebHost.Run(() =>
            {
                var applet = WithSearchType("CRM.ServiceRequest");
                Press(applet, "SIMPLE", Field("ebQuickSearchStName", "Main St"));
                Assert.Equal(new[] { "ServiceRequest 1001" }, Markers(applet));
                // Pressing with no criteria gives the "nocriteria" toast, while criteria that
                // match nothing give "noresults".
                Press(applet, "SIMPLE");
                Assert.Equal("nocriteria", Toast());
                Press(applet, "SIMPLE", Field("ebQuickSearchPriority", "Urgent"));
                Assert.Equal("noresults", Toast());
            });
        }

        [Fact]
        public void TheAdvancedFormTakesTheQuickCriteriaAndAssetsOpenTheirLookups()
        {
            WebHost.Run(() =>
            {
                var applet = WithSearchType("CRM.ServiceRequest");
                // ADVANCED carries the quick form's values into the advanced form, here the
                // priority into ebPriority.
                Press(applet, "ADVANCED", Field("ebQuickSearchPriority", "Low"));
                Assert.Contains("AdvancedCriteriaServiceRequest$ebPriority\" value=\"Low\"", Site.Html);
                applet = WithSearchType("AssetManagement.Asset");
                // For assets the quick type code selects the matching type entry in the advanced
                // form.
                Press(applet, "ADVANCED", Field("SearchEdit_acQuickSearchtypecodeEB", "300"));
                Assert.Contains("value=\"Welririx.AssetManagement.Hydrant/300\" selected", Site.Html);
                applet = WithSearchType("AssetManagement.AssetInspection");
                Press(applet, "ADVANCED", Field("SearchEdit_acQuickSearchAssetInspectiontypecodeEB", "200"), Field("ebQuickSearchCondition", "Poor"));
                Assert.Contains("AdvancedCriteriaAssetInspection$ebCondition\" value=\"Poor\"", Site.Html);
                // AdvancedSearch lists its rows in the results grid rather than marking them, so
                // the test reads grid keys.
                Press(applet, "AdvancedSearch", Field("ebCondition", "Poor"));
                Assert.Equal(new[] { "2" }, Keys(applet));
            });
        }

        /// <summary>Per search type: "type field=value: keys found", the field being one its extra criteria read.</summary>
        private static readonly string[] s_astrExtraCriteria =
        {
            "Property.Address ebLinkedParcelID=34-220-010: 3,4",
            "Property.Parcel ebPropertyID=PR-200: 2",
            "Property.PropertyInformation ebQuickSearchStName=Oak: 2",
            "CRM.ServiceRequest ddbDue=NO: 1003,1004",
            "Billing.Account ddAdvancedSearchAccountStatus=SUSPENDED: 2",
            "WorkManagement.WorkOrder ddbCompleted=YES: 5003",
            "Incident.Incident ebVIN=1HGCM82633A004352: 1",
            "CDR.CodeEnforcement.Case ddbContactType=Employee: 302",
            "CDR.Building.BuildingApplication ddbApplicantType=ProjectOwner: 101",
            "CDR.Planning.PlanningApplication ddbApplicantType=PropertyOwner: 401",
            "CDR.Project.ProjectApplication ddbApplicantType=Employee: 501",
            "CDR.Use.UseApplication ddbApplicantType=SECONDARY_APPLICANT_TYPE: 602",
            "CDR.BusinessLicense.LicenseApplication ebEndorsement=2: 202",
            "CDR.CodeEnforcement.Review cbAdvancedSearchUnassignedOnly=on: 7",
            "CDR.Project.Review cbAdvancedSearchUnassignedOnly=on: 14,15",
            "CDR.Planning.Review cbAdvancedSearchUnassignedOnly=on: 10",
            "CDR.Use.Review cbAdvancedSearchUnassignedOnly=on: 17",
            "CDR.BusinessLicense.Review cbAdvancedSearchUnassignedOnly=on: 5,6",
            "CDR.Building.Review cbAdvancedSearchUnassignedOnly=on: 2",
        };

        [Fact]
        public void TheAdvancedFormOfEachTypeSearchesWithItsExtraCriteria()
        {
            WebHost.Run(() =>
            {
                var found = s_astrExtraCriteria.Select(row =>
                {
                    // Example: "CRM.ServiceRequest ddbDue=NO: 1003,1004" splits into
                    // "CRM.ServiceRequest", "ddbDue", "NO", "" and "1003,1004", so a value must
                    // hold no space, '=' or ':'.
                    string[] c = row.Split(' ', '=', ':');
                    var applet = WithSearchType(c[0]);
                    Press(applet, "ADVANCED");
                    Press(applet, "AdvancedSearch", Field(c[1], c[2]));
                    // The row is rebuilt from its text up to ": " plus the found keys. Padding to
                    // nine characters orders keys of up to that length by number, so "5" comes
                    // before "14" and "10".
                    return row.Substring(0, row.IndexOf(':') + 2) + string.Join(",", Keys(applet).OrderBy(k => k.PadLeft(9)));
                }).ToList();
                // Comparing whole lists reports every type that went wrong at once, not just the
                // first.
                Assert.Equal(s_astrExtraCriteria, found);
            });
        }

        [Fact]
        public void GisLayerSearchOffersTheLayersAndTheirFieldsAndListsTheFilteredFeatures()
        {
            WebHost.Run(() =>
            {
                var applet = WithSearchType("CRM.ServiceRequest");
                Press(applet, "GIS");
                // Pressing GIS swaps in the layer search form, whose list offers the layers.
                Assert.Contains("<option value=\"STREETS\">Streets</option>", Site.Html);
                Post(applet, "OnSelectLayerType", Layer("STREETS"));
                // Choosing a layer fills the attribute list with that layer's fields.
                Assert.Contains("ddbGISSearchAttribute: <option value=\"LANES\">LANES</option>", Site.Html);
                // Example: the existing filter "SURFACE = Asphalt" plus attribute SPEED, operation
                // ">" and value 25 become "SURFACE = Asphalt AND SPEED > 25".
                Post(applet, "OnGISAddFilter", Field("ddbGISSearchAttribute", "SPEED"), Field("ddbGISSearchOperation", ">"),
                    Field("ebSingleFilterPredicate", "25"), Field("ebFullGISFilter", "SURFACE = Asphalt"));
                Assert.Contains("value=\"SURFACE = Asphalt AND SPEED > 25\"", Site.Html);
                Press(applet, "AdvancedSearch", Layer("STREETS"), Field("ebFullGISFilter", "SURFACE = Asphalt AND SPEED > 25"));
                Assert.Equal(new[] { "S1" }, Keys(applet, "gdGISSearchResults", "ID"));
                Press(applet, "AdvancedSearch", Layer("STREETS"), Field("ebFullGISFilter", "WIDTH > 2"));
                // A filter naming a field the layer lacks is reported in the message box, not
                // thrown.
                Assert.Equal("There was a problem with the query: Layer Streets has no field WIDTH", Message());
                Post(applet, "OnSelectLayerType", Layer("TREES"));
                Press(applet, "AdvancedSearch", Layer("TREES"));
                // A layer that cannot be searched gives a message instead of results.
                Assert.Equal("The selected layer cannot be searched.", Message());
            });
        }

        [Fact]
        public void ExtentSearchMarksTheRecordsLocatedInTheShownExtent()
        {
            WebHost.Run(() =>
            {
                var applet = WithSearchType("CRM.ServiceRequest");
                // The extent is set on the state object itself before pressing EXTENT; the search
                // reads the shown extent from it.
                State(applet).CurrentExtent = new MapExtent(0, 0, 500, 500);
                Press(applet, "EXTENT");
                Assert.Equal(new[] { "ServiceRequest 1001", "ServiceRequest 1003" }, Markers(applet));
                // The extent search also applies the quick criteria, narrowing two markers to one.
                Press(applet, "EXTENT", Field("ebQuickSearchPriority", "Low"));
                Assert.Equal(new[] { "ServiceRequest 1003" }, Markers(applet));
                // Properties are located through their address links (a one-to-many path).
                applet = WithSearchType("Property.PropertyInformation");
                State(applet).CurrentExtent = new MapExtent(0, 0, 500, 500);
                Press(applet, "EXTENT");
                Assert.Equal(new[] { "PropertyInformation 1" }, Markers(applet));
            });
        }

        [Fact]
        public void ZoomPlotsTheSelectedRecordsAndGisFeatures()
        {
            WebHost.Run(() =>
            {
                var applet = WithSearchType("CRM.ServiceRequest");
                Press(applet, "ADVANCED");
                // An empty advanced search fills the grid, from which rows 1 and 3 are then
                // selected for zooming.
                Press(applet, "AdvancedSearch");
                Post(applet, "OnZoomClick", Select("gridSearchResults", 1, 3));
                Assert.Equal(new[] { "ServiceRequest 1002", "ServiceRequest 1004" }, Markers(applet));
                Press(applet, "GIS");
                Post(applet, "OnSelectLayerType", Layer("HYDRANTS"));
                Press(applet, "AdvancedSearch", Layer("HYDRANTS"));
                // A GIS row zooms to a marker of its feature's record type.
                Post(applet, "OnZoomClick", Select("gdGISSearchResults", 1));
                Assert.Equal(new[] { "Hydrant 4" }, Markers(applet));
                Post(applet, "OnSelectLayerType", Layer("PARCELS"));
                Press(applet, "AdvancedSearch", Layer("PARCELS"), Field("ebFullGISFilter", "ZONING = R1"));
                Post(applet, "OnZoomClick", Select("gdGISSearchResults", 1));
                // A polygon feature is drawn as an overlay named after its layer and key.
                Assert.Equal("PARCELS:2 Polygon", string.Join(";", State(applet).Overlays.Select(o => o.Name + " " + o.FeatureType)));
                // Zooming to the parcel also moves the shown extent to the given value.
                Assert.Equal("65 465 985 935", State(applet).CurrentExtent.ToString());
            });
        }

        [Fact]
        public void MyQueriesRunWithinTheDatesAndShowTheirDetails()
        {
            WebHost.Run(() =>
            {
                var applet = Open();
                // The page load renders the My Queries panel (behind the licence): its date range is set as the user would.
                var range = new SearchRange();
                // Both ends are computed from today's date in yyyy-MM-dd form, so the three-day
                // range moves with the run date.
                range.Items[0].Text = DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd");
                range.Items[1].Text = DateTime.Today.ToString("yyyy-MM-dd");
                applet.ControlValues["srMyQuerySearchRange"] = range;
                // The XML names the queries to run; here only query 1.
                Assert.True(applet.OnMyQuerySearch("<ITEMS><ITEM id=\"1\"/></ITEMS>").IsSuccess);
                Assert.Equal(new[] { "ServiceRequest 1002", "ServiceRequest 1004" }, Markers(applet));
                // Every marker of the run is tagged with its query's id, which is how the clear
                // command below finds them.
                Assert.All(State(applet).Markers, m => Assert.Equal("1", m.Tag));
                // The markers of every query of the user's list are cleared; query 3 needs an access item the user lacks.
                Assert.Equal(new object[] { 1, 2 }, applet.Page.Commands.Items.OfType<CmdClearMapMarkersByTagName>().Single().Tags);
                Assert.True(applet.ShowMyQueryDetails("2").IsSuccess);
                // Opening query 2's details shows a reporting window with the arguments given in
                // the text.
                Assert.Equal("Welririx.Core.Reporting.AdhocReportingApplet(12, True)", Child(applet));
            });
        }

        [Fact]
        public void TheReportGetsTheKeysOfTheSelectedMarkersByType()
        {
            WebHost.Run(() =>
            {
                var records = new[] { 1001, 1002, 1003 }.Select(k => Record("Welririx.CRM.ServiceRequest", k)).ToList();
                records.Add(Record("Welririx.Property.Address", 2));
                var applet = Open("MAIN", "CITY", records);
                // Selecting markers 0, 2 and 3 picks 1001, 1003 and address 2, leaving 1002 out;
                // the report groups the keys by type.
                Site.Post(applet, "OnReport|Requests", "mapMain$markers=1", "mapMain$sel=0", "mapMain$sel=2", "mapMain$sel=3");
                Assert.Equal("Welririx.Core.Reporting.AdhocReportingApplet(Requests, [ServiceRequestKeys=[1001, 1003], AddressKeys=[2]])", Child(applet));
            });
        }

        /// <summary>Per popup: "type source>handler row-chosen [field=value it reads]", then "what the popup was given => the field's new value".</summary>
        private static readonly string[,] s_astrPopups =
        {
            { "CDR.Building.BuildingApplication ebParcel>OnParcelPopup 1", "ParcelSearchPopup(True) => 12-001-002" },
            { "CDR.Building.BuildingApplication ebProperty>OnPropertyPopup 2", "PropertySearchPopup(True) => PR-300" },
            { "CDR.Building.BuildingApplication ebEmployee>EmployeePopup 1", "SystemSearchPopup(Resources.Employee, Employee.EmployeeID) => Bob Smith" },
            { "CDR.Building.BuildingApplication ebGroupName>OnGroupNamePopup 0", "ApplicationGroupPopup(True, Building, ) => Downtown permits" },
            { "CDR.Building.BuildingApplication ebApplStatus>OnApplicationStatusPopup 1", "SystemSearchPopup(CDR.Building.StatusCode, StatusCode.Code) => ISSUED" },
            { "CDR.Building.BuildingApplication ebApplStatus>OnApplicationStatusPopup 1 ebApplType=RES", "BldgStatusCodeAppPopup(True, RES, True) => ISSUED" },
            { "CDR.Building.BuildingApplication ebMilestsone>OnMileStonePopup 1 ebApplType=COM", "BldgProcessStatePopup(True, 2) => ISSUED" },
            { "CDR.Building.Inspection ebApNumber>BldgApplicationsPopup 1", "BldgApplicationsPopup(True) => B-24-002" },
            { "CDR.Planning.Inspection ebApNumber>PlanApplicationsPopup 1", "PlanApplicationsPopup(True) => P-24-002" },
            { "CDR.Project.Inspection ebApNumber>ProjectApplicationsPopup 1", "ProjApplicationsPopup(True) => PJ-24-002" },
            { "CDR.Use.Inspection ebApNumber>UseApplicationsPopup 1", "UseApplicationsPopup(True) => U-24-002" },
            { "CDR.BusinessLicense.Inspection ebApNumber>LicenseApplicationsPopup 1", "LicensesPopup(True) => L-24-011" },
            { "CDR.CodeEnforcement.Review ebApNumber>CodeEnforcementReviewPopup 1", "SearchCaseReviews(True) => 1" },
            { "CDR.CodeEnforcement.Case ebCase>CodeEnforcementPopup 1", "CodeEnforcementPopup(True) => CE-24-006" },
            { "CDR.CodeEnforcement.Case ebSerivceRequest>OnServiceRequestPopup 1", "SRLookupLite() => 1002" },
            { "CDR.CodeEnforcement.Case ebCaseStatus>OnApplicationStatusPopup 2 EBCaseType=ZONING", "CaseStatusCodeAppPopup(True, ZONING, True) => CLOSED" },
            { "CDR.CodeEnforcement.Case ebMilestsone>OnMileStonePopup 0 EBCaseType=ZONING", "CaseProcessStatePopup(True, 5) => PENDING" },
            { "WorkManagement.WorkOrder ebArea>OnPopupAreaSelected 1 AssetControl1\\$ddl=300", "SystemSearchPopup(AssetManagement.Hydrant, Hydrant.Area.Code) => S" },
            { "WorkManagement.WorkOrder ebSubArea>OnPopupSubAreaSelected 1 AssetControl1\\$ddl=100", "SystemSearchPopup(Property.Address, Address.SubArea.Code) => S" },
            { "Billing.Account ebWaterMeterID>OnClickWaterMeterPopup 1", "AssetControl_Generic(, Water Meter, 1) => RD-002" },
            { "CDR.BusinessLicense.LicenseApplication ebLicenseCategory>OnLicenseCategoryPopup 1 ebApplType=FOOD", "LicenseFilterCodePopup(4, FOOD, ) => RETAIL" },
            { "CDR.BusinessLicense.LicenseApplication ebEndorsementType>OnEndorsementTypePopup 1 ebApplType=FOOD", "LicenseEndorsementPopup(True, FOOD) => 2" },
            { "CDR.BusinessLicense.LicenseApplication ebProcessState>OnMileStonePopup 1 ebApplType=FOOD", "LicenseProcessStatePopup(True, 3) => ISSUED" },
        };

        [Fact]
        public void EachLookupPopupFillsItsCriteriaFieldWhenClosed()
        {
            WebHost.Run(() =>
            {
                var found = Enumerable.Range(0, s_astrPopups.GetLength(0)).Select(i =>
                {
                    // Example: "CDR.Building.BuildingApplication
                    // ebApplStatus>OnApplicationStatusPopup 1 ebApplType=RES" splits into the
                    // type, "ebApplStatus>OnApplicationStatusPopup", "1", "ebApplType" and "RES";
                    // rows without an extra field split into three parts.
                    string[] p = s_astrPopups[i, 0].Split(' ', '=');
                    var applet = WithSearchType(p[0]);
                    Press(applet, "ADVANCED");
                    string source = p[1].Split('>')[0];
                    // The handler is posted with the criteria field emptied, and with the extra
                    // field it reads when the row has one.
                    Post(applet, p[1], new[] { Field(source, "") }.Concat(p.Length == 3 ? new string[0] : new[] { Field(p[3], p[4]) }).ToArray());
                    // Stripping "Applet(" and "Welririx." shortens the given text to the popup's
                    // type name and arguments.
                    string given = Child(applet).Replace("Applet(", "(").Replace("Welririx.", "");
                    // OK is posted on the popup window itself with the row from the table
                    // selected.
                    Site.Post(AppletHost.Get(applet.GetChildDelegates().Last().AppletID), "OnOK", "gridRecords$rows=", "gridRecords$sel=" + p[2]);
                    // The last '.' before the first '(' cuts the namespace off, keeping dots
                    // inside the arguments. Example: "CDR.Building.ParcelSearchPopup(True)"
                    // becomes "ParcelSearchPopup(True)", followed by " => " and the source field's
                    // new value.
                    return given.Substring(given.LastIndexOf('.', given.IndexOf('(')) + 1) + " => " + applet.GetControlValue(source);
                });
                Assert.Equal(Enumerable.Range(0, s_astrPopups.GetLength(0)).Select(i => s_astrPopups[i, 1]), found);
            });
        }

        [Fact]
        public void TheCaseTypeSearchWindowFillsTheReviewsCaseTypeField()
        {
            WebHost.Run(() =>
            {
                var applet = WithSearchType("CDR.CodeEnforcement.Review");
                Press(applet, "ADVANCED");
                Post(applet, "ebCaseType>ShowReviewCaseTypePopup");
                var window = AppletHost.Get(applet.GetChildDelegates().Last().AppletID);
                Site.Get(window);
                // The window searches by a pattern in ebCaseType, and OK on its first row copies
                // the case type back into the review form.
                Site.Post(window, "PerformSearch", Field("ebCaseType", "NUI%"));
                Site.Post(window, "OnOK", Select("gridSearchResults", 0));
                Assert.Equal("NUISANCE", applet.GetControlValueContaining("ebCaseType"));
            });
        }

        [Fact]
        public void ChangingTheQuickAssetTypeMovesTheCriteriaBelowTheAssetControl()
        {
            WebHost.Run(() =>
            {
                var applet = WithSearchType("AssetManagement.AssetInspection");
                // Each asset type code passed to the quick asset control gives its own top offset
                // for the criteria below it; the plain Asset form with no code gives a third.
                Post(applet, "ChangeAssetContainerChild|searchCriteria_SearchCriteriaAssetInspection_acQuickSearchAssetInspection|a|200|Bind|false");
                Assert.Contains("assetControlChangePosition.style.top = '128px';", Site.Html);
                Post(applet, "ChangeAssetContainerChild|searchCriteria_SearchCriteriaAssetInspection_acQuickSearchAssetInspection|a|300|Bind|false");
                Assert.Contains("assetControlChangePosition.style.top = '105px';", Site.Html);
                Post(applet, "ChangeAssetContainerChild|searchCriteria_SearchCriteriaAsset_acQuickSearch|a||Bind|false");
                Assert.Contains("assetControlChangePosition.style.top = '30px';", Site.Html);
            });
        }
    }

    /// <summary>The rules the map page's searches rest on.</summary>
    public class MapPageRuleTests
    {
        [Fact]
        public void AdvancedSearchRunsTheGisSearchWhileTheGisFormIsInUseAndUnknownSearchesAreRefused()
        {
            WebHost.Run(() =>
            {
                var applet = WithSearchType("CRM.ServiceRequest");
                // The lower-case "gis" and mixed-case "Advanced" show that the button type is read
                // without regard to case.
                Press(applet, "gis");
                Post(applet, "OnSelectLayerType", Layer("HYDRANTS"));
                // While the GIS form is in use, AdvancedSearch filters the layer's features;
                // without a filter it lists all of them.
                Press(applet, "AdvancedSearch", Layer("HYDRANTS"), Field("ebFullGISFilter", "FLOW > 1000"));
                Assert.Equal(new[] { "H1" }, Keys(applet, "gdGISSearchResults", "ID"));
                Press(applet, "AdvancedSearch", Layer("HYDRANTS"));
                Assert.Equal(new[] { "H1", "H2" }, Keys(applet, "gdGISSearchResults", "ID"));
                Press(applet, "Advanced");
                // After switching back to the advanced form, the same button searches the records
                // again.
                Press(applet, "AdvancedSearch", Field("ebPriority", "High"));
                Assert.Equal(new[] { "1001" }, Keys(applet));
                Press(applet, "Nearby");
                // A button type the page does not know is refused with a message.
                Assert.Contains("Invalid search type supplied.", Message());
            });
        }

        [Fact]
        public void TheQuickFormsChecksActInTheQuickSearchButNotInTheAdvancedSearch()
        {
            WebHost.Run(() =>
            {
                var applet = WithSearchType("Property.Parcel");
                // The quick form's check narrows the markers, while the same field posted to the
                // advanced search is ignored and all three parcels are listed.
                Press(applet, "SIMPLE", Field("cbQuickSearchExpireCheck", "on"));
                Assert.Equal(new[] { "Parcel 1", "Parcel 2" }, Markers(applet));
                Press(applet, "ADVANCED");
                Press(applet, "AdvancedSearch", Field("cbQuickSearchExpireCheck", "on"));
                Assert.Equal(new[] { "1", "2", "3" }, Keys(applet));
            });
        }

        [Fact]
        public void AUnionSearchAddsTheRecordsOfItsOwnConditionsAndKeepsTheOtherCriteriaOnBothSides()
        {
            WebHost.Run(() =>
            {
                // Application 101 has parcel 12-001-002 as an associated (linked) location, 102 as its own parcel.
                var applet = WithSearchType("CDR.Building.BuildingApplication");
                Press(applet, "ADVANCED");
                // With the location type set, the parcel finds both the application linked to it
                // and the one at it.
                Press(applet, "AdvancedSearch", Field("ddbLocationType", "Y"), Field("ebParcel", "12-001-002"));
                Assert.Equal(new[] { "101", "102" }, Keys(applet).OrderBy(k => k));
                // Another criterion applies to both halves of the union, leaving only 102.
                Press(applet, "AdvancedSearch", Field("ddbLocationType", "Y"), Field("ebParcel", "12-001-002"), Field("ddbApplicantType", "Contractor"));
                Assert.Equal(new[] { "102" }, Keys(applet));
            });
        }

        [Fact]
        public void AnAssetTypeFindsTheApplicationsLinkedToSuchAssetsAndThoseAtTheirAddresses()
        {
            WebHost.Run(() =>
            {
                // Licence 201 has hydrant HY-010 as a linked location; 203 is at the address of a hydrant.
                var applet = WithSearchType("CDR.BusinessLicense.LicenseApplication");
                Press(applet, "ADVANCED");
                // Asset type 300 with the location type set finds both the application linked to
                // an asset and the one at an asset's address.
                Press(applet, "AdvancedSearch", Field("ddbLocationType", "Y"), Field("assetControl\\$ddl", "300"));
                Assert.Equal(new[] { "201", "203" }, Keys(applet).OrderBy(k => k));
            });
        }

        [Fact]
        public void TheQuickAndAdvancedAssetInspectionSearchesNeedATypeCodeAboveOne()
        {
            WebHost.Run(() =>
            {
                var applet = WithSearchType("AssetManagement.AssetInspection");
                string code = "SearchEdit_acQuickSearchAssetInspectiontypecodeEB";
                // A blank type code in the quick search is refused, and so is code 1 in ADVANCED,
                // as the next press shows.
                Press(applet, "SIMPLE", Field(code, ""), Field("ebQuickSearchCondition", "Poor"));
                Assert.Equal("Select an asset type first.", Message());
                Press(applet, "ADVANCED", Field(code, "1"));
                Assert.Equal("Select an asset type first.", Message());
                Press(applet, "SIMPLE", Field(code, "200"), Field("ebQuickSearchCondition", "Poor"));
                // Concatenating both makes the assert fail if either a message or a toast appears.
                Assert.Equal("", Message() + Toast());
                // The extent search runs with a blank type code without complaint.
                Press(applet, "EXTENT", Field(code, ""));
                Assert.Equal("", Message());
            });
        }

        [Fact]
        public void TheZoomOfAnEmptyAdvancedSearchMarksEveryRowOfEverySearchType()
        {
            WebHost.Run(() =>
            {
                // The search types are read from the view that lists them, and the count of 27
                // fails the test if the regex picks up more or fewer.
                string view = System.IO.File.ReadAllText(System.Web.HttpRuntime.AppDomainAppPath + "Core/MapDrawerApplet/Search/SearchTypes.ascx");
                var types = Regex.Matches(view, "Value=\"Welririx\\.([\\w.]+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                Assert.Equal(27, types.Count);
                var unmarked = types.Select(type =>
                {
                    var applet = WithSearchType(type);
                    // Asset inspections need a type code above one before ADVANCED, so code 200 is
                    // given for that type only.
                    Press(applet, "ADVANCED", type == "AssetManagement.AssetInspection" ? new[] { Field("SearchEdit_acQuickSearchAssetInspectiontypecodeEB", "200") } : new string[0]);
                    Press(applet, "AdvancedSearch");
                    string[] keys = Keys(applet);
                    // Every row of the grid is selected for the zoom.
                    Post(applet, "OnZoomClick", Select("gridSearchResults", Enumerable.Range(0, keys.Length).ToArray()));
                    // Each type reports the keys that got no marker, which is empty when all were
                    // marked, or "no rows" so that an empty search also fails.
                    return type + ": " + (keys.Length == 0 ? "no rows" : string.Join(",", keys.Except(Markers(applet).Select(m => m.Split(' ')[1]))));
                }).ToList();
                // Each type is expected to report nothing after its colon.
                Assert.Equal(types.Select(t => t + ": "), unmarked);
            });
        }

        [Fact]
        public void QuickSearchMarksAtMostMaxQueryCountRecords()
        {
            WebHost.Run(() =>
            {
                var settings = Welririx.Core.ConfigurationNew.Derived.GIS.MapDrawerDatasetsConfig.Current.Config.DatasetsElement;
                // MaxQueryCount is set by reflection to 1 and restored in the finally block, so
                // later tests see the configured limit.
                var max = settings.GetType().GetProperty("MaxQueryCount");
                object was = max.GetValue(settings);
                max.SetValue(settings, 1);
                try
                {
                    var applet = WithSearchType("CRM.ServiceRequest");
                    Press(applet, "SIMPLE", Field("ebQuickSearchPriority", "Low"));
                    // With the limit of one, a quick search for low priority marks a single
                    // request.
                    Assert.Equal(new[] { "ServiceRequest 1003" }, Markers(applet));
                }
                finally { max.SetValue(settings, was); }
            });
        }
    }
}
