using System.Linq;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.GIS.Tests
{
    public class AdvancedSearchTests
    {
        [Fact]
        public void AdvancedSearchOfServiceRequestsFillsTheGridWithTheAssignedOnesOnly()
        {
            WebHost.Run(() =>
            {
            var applet = Site.Open<MainMapApplet>();
            applet.ControlValues["searchCriteria_ddbCommonItems"] = "Welririx.CRM.ServiceRequest";
            applet.ControlValues["searchResults_gridSearchResults"] = new GridState();
            applet.ControlValues["searchResults_ddbAssigned"] = "YES";

            Assert.True(applet.OnSearchClick("AdvancedSearch").IsSuccess);

            var grid = (GridState)applet.GetControlValueContaining("gridSearchResults");
            var keys = grid.Rows.Cast<GridState.GridRow>().Select(r => r.Cells[grid.PrimaryColumn].Value.ToString()).ToList();
            Assert.Equal(new[] { "1001", "1003" }, keys);
            });
        }
    }
}
