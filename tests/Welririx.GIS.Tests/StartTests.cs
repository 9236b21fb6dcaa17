/*
 * Each test runs inside WebHost.Run, opens an applet through Site and checks the HTML it renders.
 * The tests cover the main page's navigation bar, the compilation of every view file under the
 * application root, and the map applet's licence refusal.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Compilation;
using Welririx.UI.Web;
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
        public void EveryViewCompiles()
        {
            WebHost.Run(() =>
            {
                Site.Open<MainApplet>();
                string root = HttpRuntime.AppDomainAppPath;
                // Each found file becomes an app-relative path, so a root of "/app/" and the file
                // "/app/Views/Map.aspx" give "~/Views/Map.aspx". Each compile error is caught and
                // kept as "path: message", so one run lists every failing view instead of stopping
                // at the first.
                var failed = Directory.GetFiles(root, "*.as?x", SearchOption.AllDirectories)
                    .Select(f => "~/" + f.Substring(root.Length).TrimStart('/'))
                    .Select(v => { try { BuildManager.GetCompiledType(v); return null; } catch (Exception ex) { return v + ": " + ex.Message; } })
                    .Where(e => e != null).ToList();
                Assert.True(failed.Count == 0, string.Join("\n", failed));
            });
        }

        [Fact]
        public void MapPageIsRefusedByTheLicenceAndClosingTheMessageClosesTheView()
        {
            WebHost.Run(() =>
            {
                var applet = Site.Open<MainMapApplet>();
                Assert.Contains("You are not licensed to use the map.", Site.Html);
                // A search posted while the licence message is shown should only produce a prompt
                // to close that message.
                Site.Post(applet, "OnSearchClick|SIMPLE");
                Assert.Contains("Close the message first", Site.Html);
                // Closing the message is expected to render a CloseView command and leave the
                // applet with no views.
                Site.Post(applet, "OnMessageBoxClosed");
                Assert.Contains("data-cmd=\"CloseView\"", Site.Html);
                Assert.Empty(applet.Views);

                // A view's first request is its initial load even when it is posted.
                var posted = (MainMapApplet)AppletHost.Create(typeof(MainMapApplet).FullName, null);
                // The applet is built and initialised through AppletHost instead of Site.Open, so
                // the post below is its first request.
                AppletHost.CallInitView(posted, new object[0]);
                Site.Post(posted, "OnSearchClick|SIMPLE");
                Assert.Contains("You are not licensed to use the map.", Site.Html);
                Assert.DoesNotContain("proposeToast", Site.Html);
            });
        }
    }
}
