using Welririx.UI.Web;

namespace Welririx.GIS.Tests
{
    /// <summary>Opens an applet as the platform does and binds it to a page, without a web server.</summary>
    internal static class TestHost
    {
        public static T Open<T>() where T : VisualApplet
        {
            var applet = (T)AppletHost.Create(typeof(T).FullName, null);
            new Welririx.UI.Web.Controls.Page().Bind(applet);
            return applet;
        }
    }
}
