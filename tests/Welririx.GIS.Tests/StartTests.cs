using Xunit;

namespace Welririx.GIS.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainPageShowsItsNavigationBar()
        {
            WebHost.Run(() =>
            {
                Site.Open<MainApplet>();
                Assert.Contains("class=\"wx-nav\"", Site.Html);
            });
        }

        [Fact]
        public void MapPageIsRefusedByTheLicenceAndClosingTheMessageClosesTheView()
        {
            WebHost.Run(() =>
            {
                var applet = Site.Open<MainMapApplet>();
                Assert.Contains("You are not licensed to use the map.", Site.Html);
                Site.Post(applet, "OnMessageBoxClosed");
                Assert.Contains("data-cmd=\"CloseView\"", Site.Html);
                Assert.Empty(applet.Views);
            });
        }
    }
}
