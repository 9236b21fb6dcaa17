// The module's own map model: the container control that hosts GridMapCoordinatorApplet and names the grid and map it keeps in step.
using System;

namespace Welririx.GIS
{
    /// <summary>
    /// Hosts a GridMapCoordinatorApplet. GridID and MapID name the grid and the map control the
    /// applet reads and writes; SyncMapSelectionsToGrid asks for map selections to flow back.
    /// </summary>
    public class GridMapCoordinatorControl : Welririx.UI.Web.Controls.UserControlContainer
    {
        public string GridID { get; set; }
        public string MapID { get; set; }
        public bool SyncMapSelectionsToGrid { get; set; }

        /// <summary>Names the applet before the base loads it.</summary>
        protected override void OnLoad(EventArgs ea)
        {
            if (string.IsNullOrEmpty(this.AppletMoniker))
            {
                this.AppletMoniker = "Welririx.GIS.GridMapCoordinatorApplet";
            }
            base.OnLoad(ea);
        }
    }
}
