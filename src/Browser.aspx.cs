/*
 * Code-behind for a web page that holds a form, a navigation bar, two buttons and a map control,
 * and has an empty load handler.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.UI.Web.Controls;

namespace Welririx.GIS {
    public class Browser : Welririx.UI.Web.Controls.Page {
        /// <summary>
        /// ASP.NET assigns these protected fields to the page's controls whose IDs match the field
        /// names.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Button Button2;
        protected Welririx.UI.Web.Controls.Button Button3;
        protected Welririx.UI.Web.Controls.Map mapMain;

        protected void Page_Load(object sender, EventArgs e) {
        }

    }
}
