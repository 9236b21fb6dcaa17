/*
 * Drives the map applets through a simulated site and checks what they render and store. Each test
 * runs inside WebHost.Run, opens an applet through Site, posts events to it by method name with
 * "name=value" control values, then asserts on Site.Html, on the applet's view stack and children,
 * and on records read back by key. Browser builds a browser map whose map state holds the given
 * records with every marker selected, so the applet's commands act on all of them. Tests that
 * change data call DataProvider.Reload in a finally block, which runs even when an assertion
 * throws, so later tests start from reloaded data.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Xunit;

namespace Welririx.GIS.Tests
{
    /// <summary>Opens the browser map behind the licence check, with the map state its load would have set.</summary>
    internal static class Browser
    {
        /// <summary>The map shows the records' markers, all selected (as the user's map selection).</summary>
        public static BrowserApplet Open(string moniker, params object[] keys)
        {
            var applet = Site.OpenBehindLicence<BrowserApplet>(true);
            var app = new MapApplication(applet.CurrentUser);
            // The drawer id and item id come from the applet's own state; a missing value becomes
            // null through the as-cast. Asserting IsSuccess stops the test here when the map state
            // cannot be built, before any event is posted.
            Assert.True(app.InitMapState(applet.GetStateValue("MAPDRAWERID") as string, applet.GetStateValue("MAPDRAWERITEMID") as string,
                keys.Select(k => Record(moniker, k)).ToList(), true).IsSuccess);
            // With every marker selected the commands under test update each given record; the
            // update tests check both keys for exactly this reason.
            app.State.Markers.ForEach(m => m.Selected = true);
            // SetControlValue stores under GetDecoratedName("mapMain"): the control's client ID
            // when the page has that control, else an existing key ending in "_mapMain", else
            // "mapMain" as given.
            applet.SetControlValue("mapMain", app.State);
            return applet;
        }

        /// <summary>
        /// Builds a component with only its key set; the tests use it both as map input and to read
        /// a record's properties back after an update.
        /// </summary>
        public static IComponent Record(string moniker, object key)
        {
            IComponent c = ServerApplication.NewComponent(moniker, null);
            c.PrimaryKey = key;
            return c;
        }

        /// <summary>Requests the view of the child applet the parent opened and gives it.</summary>
        public static VisualApplet Child(VisualApplet parent, string moniker)
        {
            // FindChild matches an instance ID first, then the first child with that moniker. When
            // the parent opened no such child it returns null, and reading AppletID throws,
            // failing the test.
            VisualApplet child = AppletHost.Get(parent.FindChild(moniker).AppletID);
            // Requesting the child's view makes Site.Html hold the child's page, which the
            // following assertions read.
            Site.Get(child);
            return child;
        }
    }

    public class BrowserTests
    {
        [Fact]
        public void TheBrowserMapCanReplaceMyWelririxAndOpensIt()
        {
            WebHost.Run(() =>
            {
                // With false the page has a close button and no My Welririx button; after
                // Browser.Open the two swap, as the next assertions check.
                Site.OpenBehindLicence<BrowserApplet>(false);
                Assert.DoesNotContain("btnMyWelririx", Site.Html);
                Assert.Contains("id=\"btnClose\"", Site.Html);
                var applet = Browser.Open("Welririx.CRM.ServiceRequest");
                Assert.Contains("id=\"btnMyWelririx\"", Site.Html);
                Assert.DoesNotContain("id=\"btnClose\"", Site.Html);
                Site.Post(applet, "OnClickMyWelririx");
                Browser.Child(applet, "Welririx.MyWelririx.MyWelririxApplet");
                // The child's page text shows the two flag values it was given.
                Assert.Contains("Welririx.MyWelririx.MyWelririxApplet(False, True)", Site.Html);
            });
        }

        [Fact]
        public void EachServiceRequestPopupUpdatesEverySelectedRequestAndShowsTheToast()
        {
            WebHost.Run(() =>
            {
                try
                {
                    var applet = Browser.Open("Welririx.CRM.ServiceRequest", 1001, 1002);
                    // Each row holds the event that opens the popup, the popup's page name, the
                    // submit event, the posted values joined by '&', the record property to check
                    // and the value it must start with.
                    foreach (string[] a in new[]
                    {
                        new[] { "OpenAssignToWindow", "AssignToPopup", "OnAssignTo", "ebAssignTo=Cara Lee&ebScheduleOn=", "Inspector", "Cara Lee" },
                        new[] { "OpenChangePriWindow", "ChangePriorityPopup", "OnChangePri", "ebNewPriority=Urgent", "Priority", "Urgent" },
                        new[] { "OpenChangeRespWindow", "ChangeRespPopup", "OnChangeResp", "ebNewResp=Water", "Responsibility", "Water" },
                        new[] { "OpenSchdInspWindow", "SchedulePopup", "OnSchedule", "ebScheduleOn=2027-03-04", "ScheduledStartDateTime", "03/04/2027" },
                    })
                    {
                        Site.Post(applet, a[0]);
                        // The applet's instance ID rides in the popup's query string, so the popup
                        // page is tied to this applet.
                        Assert.Contains("/CRM/" + a[1] + ".aspx?appletid=" + applet.InstanceId, Site.Html);
                        Site.Get(applet);
                        // Splitting at '&' turns one row into separate "name=value" posts; a value
                        // left empty after '=' posts an empty field.
                        Site.Post(applet, a[2], a[3].Split('&'));
                        Assert.Contains("mapMain.obj.proposeToast('updatesuccessful');", Site.Html);
                        // A successful submit leaves the main map as the latest view, so the popup
                        // has been closed.
                        Assert.EndsWith("/MainMap.aspx", applet.Views.Last());
                        // StartsWith tolerates any trailing text after the expected value, such as
                        // a time after a formatted date.
                        foreach (int key in new[] { 1001, 1002 })
                            Assert.StartsWith(a[5], Converter.CastToString(Browser.Record("Welririx.CRM.ServiceRequest", key).GetProperty(a[4])));
                    }
                }
                finally { DataProvider.Reload(); }
            });
        }

        [Fact]
        public void TheServiceRequestPopupsRefuseAnEmptyFieldOrAnIllFormedDateAndStayOpen()
        {
            WebHost.Run(() =>
            {
                try
                {
                    var applet = Browser.Open("Welririx.CRM.ServiceRequest", 1003, 1004);
                    // Each row is an open event, the popup name, the submit event, the posted
                    // values and the message the refusal must show.
                    foreach (string[] a in new[]
                    {
                        new[] { "OpenAssignToWindow", "AssignToPopup", "OnAssignTo", "ebAssignTo=&ebScheduleOn=", "Enter whom to assign." },
                        new[] { "OpenAssignToWindow", "AssignToPopup", "OnAssignTo", "ebAssignTo=Cara Lee&ebScheduleOn=next tuesday", "Enter a date." },
                        new[] { "OpenChangePriWindow", "ChangePriorityPopup", "OnChangePri", "ebNewPriority=", "Enter the new priority." },
                        new[] { "OpenChangeRespWindow", "ChangeRespPopup", "OnChangeResp", "ebNewResp=", "Enter the new responsibility." },
                        new[] { "OpenSchdInspWindow", "SchedulePopup", "OnSchedule", "ebScheduleOn=next tuesday", "Enter a date." },
                        new[] { "OpenLinkWindow", "LinkSRPopup", "OnLinkSR", "ebLinkTo=", "Enter a request number." },
                    })
                    {
                        Site.Post(applet, a[0]);
                        Site.Get(applet);
                        Site.Post(applet, a[2], a[3].Split('&'));
                        Assert.Contains(a[4], Site.Html);
                        // After a refused submit the popup is still the latest view;
                        // ClosePopupNoAction then closes it so the next row starts from the map.
                        Assert.EndsWith("/" + a[1] + ".aspx", applet.Views.Last());
                        Site.Post(applet, "ClosePopupNoAction");
                    }
                    var request = Browser.Record("Welririx.CRM.ServiceRequest", 1004);
                    // Record 1004 must keep its values after every refused submit. The join starts
                    // with an empty Inspector, so it reads "|Low|Police||1002" and the appended
                    // "|" closes the last field.
                    Assert.Equal("|Low|Police||1002|", string.Join("|", new[] { "Inspector", "Priority", "Responsibility", "ScheduledStartDateTime", "LinkedTo" }.Select(p => Converter.CastToString(request.GetProperty(p)))) + "|");
                }
                finally { DataProvider.Reload(); }
            });
        }

        [Fact]
        public void ALinkNeedsAnExistingRequestTheLookupFillsItAndUnlinkClearsTheLinks()
        {
            WebHost.Run(() =>
            {
                try
                {
                    var applet = Browser.Open("Welririx.CRM.ServiceRequest", 1001, 1002);
                    Site.Post(applet, "OpenLinkWindow");
                    Site.Get(applet);
                    // A number that names no request is refused with a message naming the field,
                    // and the popup stays open.
                    Site.Post(applet, "OnLinkSR", "ebLinkTo=999");
                    Assert.Contains("ebLinkTo: 999 is not a valid service request number.", Site.Html);
                    Assert.EndsWith("/LinkSRPopup.aspx", applet.Views.Last());

                    // The part before '>' names the control whose event is posted; here the
                    // field's lookup opens a child lookup applet.
                    Site.Post(applet, "ebLinkTo>OpenServiceRequestLookupLite");
                    var lookup = Browser.Child(applet, "Welririx.CRM.SRLookupLiteApplet");
                    // The lookup is posted with four grid rows and one selected row; OnOK hands
                    // the chosen key back to the parent's field, which the next request shows as
                    // 1003.
                    Site.Post(lookup, "OnOK", "gridRecords$rows=4", "gridRecords$sel=2");
                    Assert.Contains("value=\"1003\"", Site.Get(applet));
                    Site.Post(applet, "OnLinkSR", "ebLinkTo=1003");
                    Assert.Contains("proposeToast('updatesuccessful')", Site.Html);
                    // Only request 1002 is checked for the new link.
                    Assert.Equal(1003, Browser.Record("Welririx.CRM.ServiceRequest", 1002).GetProperty("LinkedTo"));

                    // Unlinking clears LinkedTo on both selected requests.
                    Site.Post(applet, "UnlinkServiceRequest");
                    Assert.Contains("proposeToast('updatesuccessful')", Site.Html);
                    Assert.Null(Browser.Record("Welririx.CRM.ServiceRequest", 1001).GetProperty("LinkedTo"));
                    Assert.Null(Browser.Record("Welririx.CRM.ServiceRequest", 1002).GetProperty("LinkedTo"));
                }
                finally { DataProvider.Reload(); }
            });
        }

        [Fact]
        public void InspectionOpensForTheOpenUninspectedRequestsElseTheToastShows()
        {
            WebHost.Run(() =>
            {
                var applet = Browser.Open("Welririx.CRM.ServiceRequest", 1001, 1002, 1003);
                Site.Post(applet, "OpenInspectToWindow");
                Browser.Child(applet, "Welririx.CRM.InspectionApplet");
                // Three requests are selected but only 1001 and 1002 reach the inspection applet;
                // 1003 is left out.
                Assert.Contains("Welririx.CRM.InspectionApplet([1001, 1002])", Site.Html);

                applet = Browser.Open("Welririx.CRM.ServiceRequest", 1003);
                Site.Post(applet, "OpenInspectToWindow");
                // When no selected request qualifies, the toast shows and no inspection child is
                // opened.
                Assert.Contains("mapMain.obj.proposeToast('notscheduled');", Site.Html);
                Assert.Null(applet.FindChild("Welririx.CRM.InspectionApplet"));
            });
        }

        [Fact]
        public void SelectedApplicationsJoinTheChosenGroupOnce()
        {
            WebHost.Run(() =>
            {
                try
                {
                    var applet = Browser.Open("Welririx.CDR.Building.BuildingApplication", 101, 102);
                    Site.Post(applet, "OnAddToBldgAppGroupFromGIS");
                    var picker = Browser.Child(applet, "Welririx.CDR.ApplicationGroupPopupApplet");
                    // The group picker is opened with a flag and the application type as its
                    // arguments.
                    Assert.Contains("Welririx.CDR.ApplicationGroupPopupApplet(True, Building)", Site.Html);
                    Site.Post(picker, "OnOK", "gridRecords$rows=5", "gridRecords$sel=0");
                    // Application 101 was in group 2 already: only 102 is added.
                    var links = DataProvider.Default.Search("Welririx.CDR.ApplicationGroupLink", null, null, null, true).Rows.Cast<System.Data.DataRow>()
                        .Where(r => r["ApplicationGroupLink.ApplicationGroupKey"].Equals(2)).Select(r => r["ApplicationGroupLink.ApplicationKey"]);
                    // Array equality checks both order and count, so a second link for application
                    // 101 would fail here.
                    Assert.Equal(new object[] { 101, 102 }, links.ToArray());
                }
                finally { DataProvider.Reload(); }
            });
        }

        [Fact]
        public void AssetInspectionsAreCreatedForTheAssetAndBulkUpdatedWhenAllowed()
        {
            WebHost.Run(() =>
            {
                var applet = Browser.Open("Welririx.AssetManagement.Hydrant", 3);
                Site.Post(applet, "OpenCreateAssetInspection");
                Browser.Child(applet, "Welririx.AssetManagement.InspectionCreateApplet");
                // The create applet receives the hydrant record itself, rendered as moniker and
                // key.
                Assert.Contains("InspectionCreateApplet(Welririx.AssetManagement.Hydrant 3)", Site.Html);

                // Inspection 1 is a pothole survey of a roadway; the user may update those.
                applet = Browser.Open("Welririx.AssetManagement.AssetInspection", 1);
                Site.Post(applet, "UpdateAssetInspections");
                Browser.Child(applet, "Welririx.AssetManagement.BulkUpdateInspectionApplet");
                // The bulk update applet gets the list of selected inspections and a second value.
                Assert.Contains("BulkUpdateInspectionApplet([Welririx.AssetManagement.AssetInspection 1], 200)", Site.Html);
            });
        }

        [Fact]
        public void BulkUpdateNeedsTheRightForEachInspectionTypeAndOneAssetType()
        {
            WebHost.Run(() =>
            {
                var applet = Browser.Open("Welririx.AssetManagement.AssetInspection", 2);
                Site.Post(applet, "UpdateAssetInspections");
                // An inspection type the user lacks the right for stops the bulk update with this
                // message.
                Assert.Contains("You may not update inspections of type Crack.", Site.Html);
                applet = Browser.Open("Welririx.AssetManagement.AssetInspection", 1, 3);
                Site.Post(applet, "UpdateAssetInspections");
                // Inspections of mixed asset types are refused as well, and no bulk update child
                // is opened.
                Assert.Contains("The selected assets are not all of the same asset type.", Site.Html);
                Assert.Null(applet.FindChild("Welririx.AssetManagement.BulkUpdateInspectionApplet"));
                // A system asset type's create applet gets the asset key.
                applet = Browser.Open("Welririx.AssetManagement.Roadway", 1);
                Site.Post(applet, "OpenCreateAssetInspection");
                Browser.Child(applet, "Welririx.AssetManagement.InspectionCreateApplet");
                Assert.Contains("InspectionCreateApplet(1)", Site.Html);
            });
        }
    }

    /// <summary>The dialogs the map client opens with a map state.</summary>
    public class MapDialogTests
    {
        /// <summary>
        /// Parses the query into name/value pairs and lets MapClient build the dialog's starting
        /// map state; the applet passed in is a fresh instance that is never hosted.
        /// </summary>
        private static MapState State(VisualApplet applet, string query)
        {
            return (MapState)MapClient.BuildState(applet, HttpUtility.ParseQueryString(query));
        }

        [Fact]
        public void BufferOffersTheLayersAndHandsTheBufferedStateToTheOpener()
        {
            WebHost.Run(() =>
            {
                var map = Site.OpenBehindLicence<MainMapApplet>();
                object[] closed = null;
                // The delegate captures the values the buffer applet closes with, so the test can
                // inspect them afterwards.
                EventDelegate onClose = v => { closed = v; return Result.Success; };
                // The built state is passed as InitView's argument, and CallChildApplet registers
                // the child so Browser.Child can find it.
                map.CallChildApplet("Welririx.GIS.BufferApplet", onClose, State(new BufferApplet(), "x=205&y=75"));
                var buffer = Browser.Child(map, "Welririx.GIS.BufferApplet");
                Assert.Contains("<option value=\"Service Requests\">Service Requests</option><option value=\"Hydrants\">", Site.Html);
                Assert.Contains("<span id=\"lblUnit\">Feet</span>", Site.Html);

                Site.Post(buffer, "OnClickBufferOK", "ddLayer=Addresses", "ebDistance=100");
                // Confirming returns the client to the main map of the opener.
                Assert.Contains("/MainMap.aspx?appletid=" + map.InstanceId, Site.Html);
                // If the close delegate never ran, closed is still null and this line throws.
                var state = (MapState)closed[0];
                // The buffered state's event response holds the single feature A1 found around the
                // point.
                Assert.Equal("A1", ((List<MapFeature>)state.Event.Response.ObjValue).Single().GetField(MapFieldType.MapFeatureID).FieldValue);
                // Only the marker with key 1 ends up selected in the returned state.
                Assert.Equal(new object[] { 1 }, state.Markers.Where(m => m.Selected).Select(m => m.WelririxKey).ToArray());

                // This buffer has no close delegate, so closing it must work without one.
                map.CallChildApplet("Welririx.GIS.BufferApplet", null, State(new BufferApplet(), "x=205&y=75"));
                buffer = Browser.Child(map, "Welririx.GIS.BufferApplet");
                Site.Post(buffer, "OnClickBufferClose");
                Assert.Contains("data-cmd=\"CloseView\"", Site.Html);
                // Closing removes the buffer's only view; with none left the applet is finished.
                Assert.Empty(buffer.Views);
            });
        }

        [Fact]
        public void GISInfoListsTheFirstIdentifiedFeatureWithLinks()
        {
            WebHost.Run(() =>
            {
                // The point hits hydrant H1 and River Rd; the hydrants lie on top.
                Site.Open<GISInfoApplet>(State(new GISInfoApplet(), "x=255&y=472"));
                // Only the first identified feature's fields are listed, and the INFO field
                // renders as a link.
                Assert.Contains("<td>ASSETID</td><td>HY-010</td>", Site.Html);
                Assert.Contains("<td>INFO</td><td><a href='https://example.org/hydrants/HY-010' target='_blank'>", Site.Html);
                Assert.DoesNotContain("River Rd", Site.Html);
                // The geometry field is not listed.
                Assert.DoesNotContain("SHAPE", Site.Html);
            });
        }

        [Fact]
        public void OnlyValidHttpAddressesBecomeLinks()
        {
            // A space in a web address is percent-encoded in both the href and the text.
            Assert.Equal("<a href='https://example.org/a%20b' target='_blank'>https://example.org/a%20b</a>",
                GISInfoApplet.GetFieldValue(new MapField("INFO", MapFieldType.String, "https://example.org/a b")));
            // The apostrophe is HTML-encoded, so it cannot end the single-quoted href.
            Assert.Equal("<a href='https://example.org/o&#39;brien' target='_blank'>https://example.org/o&#39;brien</a>",
                GISInfoApplet.GetFieldValue(new MapField("INFO", MapFieldType.String, "https://example.org/o'brien")));
            // Only http and https addresses become links; other schemes stay plain text.
            Assert.Equal("ftp://example.org", GISInfoApplet.GetFieldValue(new MapField("INFO", MapFieldType.String, "ftp://example.org")));
            // A scheme with no host stays plain text.
            Assert.Equal("http://", GISInfoApplet.GetFieldValue(new MapField("INFO", MapFieldType.String, "http://")));
            // A feature ID field is never turned into a link, even when it holds a web address.
            Assert.Equal("http://x.org", GISInfoApplet.GetFieldValue(new MapField("ID", MapFieldType.MapFeatureID, "http://x.org")));
        }

        [Fact]
        public void IdentifyAllShowsLayersAndFeaturesAndANodeFillsTheAttributes()
        {
            WebHost.Run(() =>
            {
                var applet = Site.Open<IdentifyAllApplet>(State(new IdentifyAllApplet(), "x=255&y=472"));
                // Each tree node is a button whose value names the event, then after '|' the node
                // path: a layer, or a layer and a feature separated by ':'.
                Assert.Contains("value=\"DisplayNodeGrid|@trIdentifyAllTree=HYDRANTS\">Hydrants</button>", Site.Html);
                Assert.Contains("value=\"DisplayNodeGrid|@trIdentifyAllTree=HYDRANTS:H1\">H1</button>", Site.Html);
                Assert.Contains("value=\"DisplayNodeGrid|@trIdentifyAllTree=STREETS:S3\">S3</button>", Site.Html);

                Site.Post(applet, "DisplayNodeGrid|@trIdentifyAllTree=HYDRANTS:H1");
                // Posting a feature node fills the attribute grid with that feature, including its
                // shape.
                Assert.Contains("<td>SHAPE</td><td>260 470</td>", Site.Html);
                Site.Post(applet, "DisplayNodeGrid|@trIdentifyAllTree=STREETS");
                Assert.Contains("<td>NAME</td><td>River Rd</td>", Site.Html);
                // Posting another node replaces the grid, so the hydrant's values are gone.
                Assert.DoesNotContain("HY-010", Site.Html);
            });
        }

        [Fact]
        public void IdentifyAllWithNothingHitEndsTheRoot()
        {
            WebHost.Run(() =>
            {
                Site.Open<IdentifyAllApplet>(State(new IdentifyAllApplet(), "x=400&y=990"));
                // With nothing hit, the tree's root is closed with no children added.
                Assert.Contains("data-cmd=\"NoMoreTreeNodes\">trIdentifyAllTree / Root", Site.Html);
                Assert.DoesNotContain("data-cmd=\"AddTreeNode\"", Site.Html);
            });
        }
    }

    public class GridMapTests
    {
        [Fact]
        public void TheMapTabShowsTheGridsSelectedRowsOnlyWhenTheyChanged()
        {
            WebHost.Run(() =>
            {
                // The service request list of the CRM (a stand-in) hosts the coordinator in its control.
                var list = Site.Open<Welririx.CRM.SRLookupLiteApplet>();
                // The grid is posted with four rows and the first two selected; the map tab then
                // shows their markers.
                Site.Post(list, "gmcRecords>OnMapTabSelected", "gridRecords$rows=4", "gridRecords$sel=0", "gridRecords$sel=1");
                Assert.Contains("ServiceRequest 1001 [Welririx.CRM.ServiceRequest 1001]", Site.Html);
                var state = (MapState)list.GetControlValue("mapRecords");
                Assert.Equal(new object[] { 1001, 1002 }, state.Markers.Select(m => m.WelririxKey).ToArray());
                // The new state asks the client to clear its old markers first.
                Assert.True(state.ClearsClientMarkers);

                Site.Post(list, "gmcRecords>OnMapTabSelected", "gridRecords$rows=4", "gridRecords$sel=1", "gridRecords$sel=0");
                // The same selection in another order keeps the same state object, so the map is
                // not rebuilt.
                Assert.Same(state, list.GetControlValue("mapRecords"));
                Site.Post(list, "gmcRecords>OnMapTabSelected", "gridRecords$rows=4", "gridRecords$sel=1");
                // A changed selection builds a new state holding only the remaining row's marker.
                Assert.Equal(new object[] { 1002 }, ((MapState)list.GetControlValue("mapRecords")).Markers.Select(m => m.WelririxKey).ToArray());
            });
        }
    }

    public class AddressCriteriaTests
    {
        [Fact]
        public void TheAddressControlShowsTheQuickCriteriaOfTheCulture()
        {
            WebHost.Run(() =>
            {
                var applet = Site.OpenBehindLicence<MainMapApplet>();
                // Choosing a record type creates an address criteria child whose view is loaded
                // into the page.
                Site.Post(applet, "OnSelectSearchType", "ddbCommonItems=Welririx.CRM.ServiceRequest");
                Assert.Contains("$ebQuickSearchStName\"", Site.Html);
                var address = AppletHost.Get(applet.FindChild("Welririx.GIS.AddressCriteriaApplet").AppletID);
                // ViewUrl returns the child's PageUrl, here the quick US address criteria control.
                Assert.Equal("~/Core/MapDrawerApplet/Search/AddressCriteriaQuickUS.ascx", address.ViewUrl);
            });
        }
    }

    public class LinearViewerImageTests
    {
        private static Bitmap Image(string query)
        {
            string type;
            // GetFile returns the response body and gives the content type through the out
            // parameter.
            byte[] png = Site.GetFile("~/Core/MapDrawerApplet/MapDrawer/LinearViewerImage.aspx", query, out type);
            Assert.Equal("image/png", type);
            // The first four bytes must be the PNG signature before the bytes are decoded into a
            // bitmap.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
            return new Bitmap(new MemoryStream(png));
        }

        [Fact]
        public void TheImageIsDrawnFromTheQueryStringAndBadInputGivesTheErrorImage()
        {
            WebHost.Run(() =>
            {
                Bitmap image = Image("assetid=1&begin=0&end=120.5&width=320.9&height=80&thumb=true");
                // A fractional width is cut down, not rounded: 320.9 gives 320 pixels.
                Assert.Equal(new Size(320, 80), image.Size);
                // The bottom-right pixel of the drawn image is pink.
                Assert.Equal(Color.Pink.ToArgb(), image.GetPixel(319, 79).ToArgb());
                // A begin value that is not a number gives the error image, whose corner pixel is
                // gray.
                image = Image("assetid=1&begin=zero&end=120.5&width=320&height=80&thumb=true");
                Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), image.GetPixel(image.Width - 1, image.Height - 1).ToArgb());
                // A width of 5000 gives the same error image.
                image = Image("assetid=1&begin=0&end=120.5&width=5000&height=80&thumb=true");
                Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), image.GetPixel(image.Width - 1, image.Height - 1).ToArgb());
            });
        }
    }
}
