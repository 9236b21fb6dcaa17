// The module's own map model: the page command that tells a map control to drop the markers carrying given tags.
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Welririx.UI.Web.Controls;

namespace Welririx.GIS
{
    /// <summary>Clears, on the client, the markers of map MapID whose tag is one of Tags.</summary>
    public class CmdClearMapMarkersByTagName : Command
    {
        public CmdClearMapMarkersByTagName()
        {
            Tags = new List<object>();
        }

        /// <summary>ID of the map control.</summary>
        public string MapID { get; set; }

        /// <summary>Marker tags to clear; compared as text, so 3 and "3" are one tag.</summary>
        public List<object> Tags { get; set; }

        protected override void Render(HtmlTextWriter w)
        {
            Write(w, "ClearMapMarkersByTagName", "<span class=\"wx-map\">" + Enc(MapID) + "</span> tags: <span class=\"wx-tags\">"
                + Enc(string.Join(",", (Tags ?? new List<object>()).Select(t => System.Convert.ToString(t, System.Globalization.CultureInfo.InvariantCulture)))) + "</span>");
        }
    }
}
