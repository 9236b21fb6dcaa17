// Stand-in for the Welririx platform: the map client's part of opening a map dialog. It builds the map
// state with the module's own MapApplication and puts the map event from the query string on it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Welririx.Core.Business;

namespace Welririx.UI.Web
{
    public static class MapClient
    {
        /// <summary>
        /// Query string: drawer, item (map drawer ids); event (Identify, IdentifyAll, Buffer; by
        /// default the one the applet's name tells); x, y (clicked point); extent
        /// (minX,minY,maxX,maxY); layer, feature (the selection); target, distance (buffer).
        /// </summary>
        public static object BuildState(VisualApplet applet, NameValueCollection q)
        {
            dynamic app = Activator.CreateInstance(AppletHost.FindType("Welririx.GIS.MapApplication"), applet.CurrentUser);
            app.InitMapState(q["drawer"], q["item"], new List<IComponent>(), true);
            dynamic state = app.State;
            dynamic request = state.Event.Request;
            string name = applet.GetType().Name;
            string ev = q["event"] ?? (name.StartsWith("Buffer") ? "Buffer" : name.StartsWith("IdentifyAll") ? "IdentifyAll" : "Identify");
            Type eventType = AppletHost.FindType("Welririx.GIS.MapEventType");
            state.Event.Type = (dynamic)Enum.Parse(eventType, ev, true);
            if (q["x"] != null && q["y"] != null)
                request.Point = (dynamic)Activator.CreateInstance(AppletHost.FindType("Welririx.GIS.MapPoint"), Number(q["x"]), Number(q["y"]));
            if (q["extent"] != null)
                request.Extent = (dynamic)Activator.CreateInstance(AppletHost.FindType("Welririx.GIS.MapExtent"),
                    q["extent"].Split(',').Select(Number).Cast<object>().ToArray());
            request.Layer = q["layer"];
            request.FeatureID = q["feature"];
            request.BufferTarget = q["target"];
            if (q["distance"] != null) request.BufferDistance = Number(q["distance"]);
            return state;
        }

        private static double Number(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }
    }
}
