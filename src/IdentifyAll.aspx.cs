/*
 * Code-behind for a page that declares a splitter holding a tree group and a grid group, plus
 * navigation buttons, as protected fields.
 */
using System;
using System.Web.UI.HtmlControls;
using Welririx.Core.Common;
using Welririx.Core.Business;
using Welririx.Core.ConfigurationNew.Derived.GIS;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web.Controls;

namespace Welririx.GIS
{
    public class IdentifyAll : Page
    {
        protected HtmlForm form1;
        protected Splitter Splitter1;
        protected GroupBox gbTree;
        protected Tree trIdentifyAllTree;
        protected GroupBox gbGrid;
        /// <summary>
        /// Grid whose two declared columns are gcAttribute and gcValue.
        /// </summary>
        protected Grid gdGISResult;
        protected GridColumn gcAttribute;
        protected GridColumn gcValue;
        protected NavigationBar NavigationBar1;
        protected Button Button2;
        protected Button Button3;

        /// <summary>
        /// Does nothing on load, so this class sets up no control itself.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
