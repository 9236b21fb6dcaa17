/*
 * Code-behind for the buffer dialog page that only declares its controls as fields; BufferApplet
 * fills ddLayer and lblUnit on load and reads ddLayer and ebDistance when OK is clicked.
 */
using System;
using System.Web.UI.HtmlControls;
using Welririx.Core.Common;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;
using Welririx.Core.ConfigurationNew;
using Welririx.Core.ConfigurationNew.Derived.GIS;
using Welririx.UI.Web.Controls;

namespace Welririx.GIS
{
    public class Buffer : Page
    {
        protected HtmlForm form1;
        protected EditBox ebDistance;
        protected DropDownBox ddLayer;
        protected NavigationBar NavigationBar1;
        protected Button Button4;
        protected Button Button2;
        protected Button Button3;
        protected Label lblUnit;

        /// <summary>
        /// Does nothing, since BufferApplet.InitialLoad fills the layer list and unit label
        /// instead.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
