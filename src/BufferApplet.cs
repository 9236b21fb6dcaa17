using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Common;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.ConfigurationNew.Derived.GIS;
using Welririx.Core.ServerApplication;

namespace Welririx.GIS
{
    /// <summary>
    /// Applet behind buffer.aspx
    /// </summary>
    public class BufferApplet : ChildVisualApplet
    {
        private const string m_STATE_MAP = "STATE_MAP";

        #region Properties

        // --- Public Properties ---

        
        /// <summary>
        /// Return current User
        /// </summary>
        public IAccessUser User
        {
            get { return this.CurrentUser; }
        }

        // --- Protected Properties ---

        /// <summary>
        /// page url for the buffer modal dialog
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + @"/Buffer.aspx"; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Set the default values
        /// </summary>
        /// <returns></returns>
        protected override Result SetDefaultValues()
        {
            Result r = Result.Success;
            r += base.SetDefaultValues();
            return r;
        }

        /// <summary>
        /// Clean the map state
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            ClearStateValue(m_STATE_MAP);
            base.CleanUpStateSettings();
        }

        /// <summary>
        /// Call this function to show Buffer applet.
        /// </summary>
        /// <param name="p_oState"></param>
        /// <returns>Result indicating the success of this function.</returns>
        public Result InitView(MapState p_oState)
        {
            Result r = Result.Success;

            // InitialLoad and OnClickBufferOK both read this state and assume it is present.
            SaveStateValue(m_STATE_MAP, p_oState);

            r += OpenModalWindow(this.PageUrl, 350, 536, @"Buffer");

            return r;
        }

        protected override Result InitialLoad()
        {
            Result r = Result.Success;

            MapState state = GetStateValue(m_STATE_MAP) as MapState;
            DropDownBox ddLayer = FindControl("ddLayer") as DropDownBox;
            if (ddLayer != null)
            {
                MapDrawerDatasetsConfig mapDatasets = ServerApplication.ConfigContext.GetConfig("MapDrawerDatasets") as MapDrawerDatasetsConfig;

                // Layers are reversed so the list shows them in the opposite of stored order. Only
                // layers that can be activated are offered, each shown and valued by dataset
                // alias.
                foreach (MapLayer layer in state.Layers.Cast<MapLayer>().Reverse())  // mod - use reverse, gets top next
                {
                    if (state.LayerCanBeActivated(layer, MapApplication.GetDataset(mapDatasets.GetDatasetByAlias(layer.Dataset))))
                    {
                        DropDownItem item = new DropDownItem();
                        item.Text = layer.Dataset;
                        item.Value = layer.Dataset;

                        ddLayer.AddItem(item);
                    }
                }
            }

            Label lblUnit = FindControl("lblUnit") as Label;
            if (lblUnit != null)
            {
                // The distance unit shown comes from the map state, so the entered distance is
                // taken in that unit.
                lblUnit.Text = state.LinearUnit;
            }

            r += base.InitialLoad();
            return r;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Click OK in the Buffer applet.
        /// Buffer selected map feature and open inspect applet.
        /// </summary>
        /// <returns>Result indicating the success of this function.</returns>
        public Result OnClickBufferOK()
        {
            Result r = Result.Success;

            MapState state = GetStateValue(m_STATE_MAP) as MapState;
            state.Event.Request.BufferTarget = GetControlValue("ddLayer").ToString();
            // The distance is cast from the edit box text, and the map event processes the buffer
            // with the chosen layer.
            state.Event.Request.BufferDistance = Converter.CastToDouble(GetControlValue("ebDistance"));
            MapApplication ma = new MapApplication(base.CurrentUser);
            r += ma.HandleMapEvent(ref state);

            // The updated state is passed back to the opener when the dialog closes.
            r += CloseModalView(true, state, true);

            return r;
        }

        /// <summary>
        /// Click Close in the Buffer applet.
        /// </summary>
        /// <returns>Result indicating the success of this function.</returns>
        public Result OnClickBufferClose()
        {
            Result r = Result.Success;

            r += CloseModalView();

            return r;
        }

        #endregion
    }
}
