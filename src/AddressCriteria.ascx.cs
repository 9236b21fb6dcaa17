namespace Welririx.GIS
{
    #region Namespace and usings declared


    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    #endregion Namespace and usings declared

    /// <summary>
    /// Contains GUI elements for Advanced Address search.
    /// <para>
    ///     CachedList classname : Welririx.GIS.AddressCriteria
    /// </para> 
    /// </summary>
    public class AddressCriteriaControl : Welririx.UI.Web.Controls.UserControlContainer, Welririx.UI.Web.Controls.IContainerControl
    {
        /// <summary>
        /// Fires Applet to provide GUI elements.
        /// </summary>
        /// <param name="ea">Event. </param>
        protected override void OnLoad(EventArgs ea)
        {
            // Set before base.OnLoad, which uses the moniker to find the applet.
            this.AppletMoniker = "Welririx.GIS.AddressCriteriaApplet";
            base.OnLoad(ea);
        }
        /// <summary>
        /// Renders child controls.
        /// </summary>
        /// <param name="writer">Output stream that renders the client controls.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
        }
    }
}
