/*
 * Applet for the map's main view, whose page is Main.aspx under the applet's own path. Its
 * overrides pass through to the base class, and InitView sets that page as the view.
 */
using System.Resources;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.ServerApplication;
using Welririx.Core.ConfigurationNew.Derived.GIS;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using Welririx.GIS;
using Welririx.GIS.MapServer;

using Welririx.Core.AccessControl;

namespace Welririx.GIS 
{
	/// <summary>
	/// Important methods of the MapDrawerApplet. 
	/// </summary>
    public class MainApplet : VisualApplet
    {
        protected override string PageUrl
        {
            get
            {
                return PagePath + @"/Main.aspx";
            }
        }

        protected override Result SetDefaultValues()
        {
            Result l_oResult = Result.Success;
            l_oResult += base.SetDefaultValues();
            return l_oResult;
        }
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }


        /// <summary>
        /// Set the view to the UI
        /// </summary>
        /// <returns>A global result</returns>
        public override Result InitView()
        {
            Result l_oResult = Result.Success;
            // The view is set from PageUrl, so moving Main.aspx also requires changing the path
            // returned above.
            l_oResult += base.SetViewPage(PageUrl);
            return l_oResult;
        }

        protected override Result InitialLoad()
        {
            Result l_oResult = Result.Success;
            l_oResult += base.InitialLoad();
            return l_oResult;
        }
    }
}
