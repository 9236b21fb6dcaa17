// Stand-in for the Welririx platform: the map control. It shows its map state plainly (layers, extent,
// markers, overlays) and posts back which markers are selected; it is no map renderer.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.UI.Web.Controls
{
    public class Map : WxControl, IValueControl
    {
        /// <summary>Stands in for the map licence server, which refuses every user.</summary>
        public static bool HasLicense(IAccessUser user) { return false; }

        /// <summary>The map state (the module's MapState) the control shows.</summary>
        public object Value { get; set; }

        public void LoadPosted(NameValueCollection form)
        {
            if (Value == null || form[UniqueID + "$markers"] == null) return;
            string[] selected = form.GetValues(UniqueID + "$sel") ?? new string[0];
            int i = 0;
            foreach (dynamic marker in ((dynamic)Value).Markers) marker.Selected = selected.Contains((i++).ToString());
        }

        /// <summary>The records behind the selected markers of the map control's state.</summary>
        public static ComponentList SelectedComponents(VisualApplet applet, string mapId)
        {
            var list = new ComponentList();
            dynamic state = applet.GetControlValue(mapId ?? "mapMain");
            if (state == null) return list;
            foreach (dynamic marker in state.Markers)
            {
                if (!marker.Selected || marker.WelririxKey == null) continue;
                IComponent comp = applet.NewComponent((string)marker.WelririxType, applet.CurrentUser);
                comp.PrimaryKey = marker.WelririxKey;
                if (comp.LoadByKey().IsSuccess) list.Add(comp);
            }
            return list;
        }

        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<div id=\"" + ClientID + "\" class=\"wx-map\">");
            dynamic s = Value;
            if (s == null) { w.Write("(no map state)</div>"); return; }
            w.Write("<h3>" + Enc(s.Title) + "</h3><p>Extent: " + Enc(s.CurrentExtent) + "</p><p>Layers: ");
            foreach (dynamic l in s.Layers) w.Write(Enc(l.Name) + (l.Visible ? "" : " (hidden)") + "; ");
            w.Write("</p><input type=\"hidden\" name=\"" + UniqueID + "$markers\" value=\"1\"/><ul class=\"wx-markers\">");
            int i = 0;
            foreach (dynamic m in s.Markers)
            {
                w.Write("<li><label><input type=\"checkbox\" name=\"" + UniqueID + "$sel\" value=\"" + i++ + "\"" + (m.Selected ? " checked=\"checked\"" : "")
                    + "/>" + Enc(m.Label) + " [" + Enc(m.WelririxType) + " " + Enc(m.WelririxKey) + "] at " + Enc(m.Point) + "</label></li>");
            }
            w.Write("</ul><ul class=\"wx-overlays\">");
            foreach (dynamic o in s.Overlays) w.Write("<li>" + Enc(o.Name) + " " + Enc(o.FeatureType) + "</li>");
            w.Write("</ul></div>");
        }
    }
}
