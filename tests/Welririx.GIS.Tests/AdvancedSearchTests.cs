using System.Linq;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.GIS.Tests
{
    /// <summary>The advanced search into the results grid and the criteria it rests on.</summary>
    public class AdvancedSearchTests
    {
        /// <summary>Opens the map (refused by the licence), sets the form's values and searches.</summary>
        internal static string[] Search(string moniker, params object[] values)
        {
            var applet = Site.Open<MainMapApplet>();
            applet.ControlValues["searchTypes_ddbCommonItems"] = moniker;
            applet.ControlValues["searchResults_gridSearchResults"] = new GridState();
            for (int i = 0; i < values.Length; i += 2) applet.ControlValues["searchResults_" + values[i]] = values[i + 1];
            Assert.True(applet.OnSearchClick("AdvancedSearch").IsSuccess);
            var grid = (GridState)applet.GetControlValueContaining("gridSearchResults");
            return grid.Rows.Cast<GridState.GridRow>().Select(r => r.Cells[grid.PrimaryColumn].Value.ToString()).ToArray();
        }

        [Fact]
        public void ServiceRequestsWithAssignedYesAreOnlyTheAssignedOnes()
        {
            WebHost.Run(() => Assert.Equal(new[] { "1001", "1003" }, Search("Welririx.CRM.ServiceRequest", "ddbAssigned", "YES")));
        }

        [Fact]
        public void TheExpireCheckKeepsApplicationsWithoutOrWithALaterExpireDate()
        {
            WebHost.Run(() => Assert.Equal(new[] { "101", "102" },
                Search("Welririx.CDR.Building.BuildingApplication", "cbAdvancedSearchExpireCheck", true)));
        }

        [Fact]
        public void ALinkedLocationSearchAddsTheCasesWhoseOwnParcelMatches()
        {
            WebHost.Run(() =>
            {
                // Case 301 links parcel 12-001-001 as a linked location; case 303 has it as its own parcel.
                Assert.Empty(Search("Welririx.CDR.CodeEnforcement.Case", "ddbLocationType", "N", "ebParcel", "12-001-001"));
                Assert.Equal(new[] { "301", "303" }, Search("Welririx.CDR.CodeEnforcement.Case", "ddbLocationType", "Y", "ebParcel", "12-001-001").OrderBy(k => k).ToArray());
            });
        }
    }
}
