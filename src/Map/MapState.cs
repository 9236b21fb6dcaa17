// The module's own map model: the state of a map control (layers, markers, overlays, extent) and the map event it carries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welririx.GIS
{
    /// <summary>What the map client asks the server to do.</summary>
    public enum MapEventType { None, Identify, IdentifyAll, Buffer }

    /// <summary>The map event: its kind, what the client sent and what the server answers.</summary>
    [Serializable]
    public class MapEvent
    {
        public MapEvent() { Request = new MapEventRequest(); Response = new MapEventResponse(); }

        public MapEventType Type { get; set; }
        public MapEventRequest Request { get; private set; }
        public MapEventResponse Response { get; private set; }
    }

    /// <summary>What the client sent with the event.</summary>
    [Serializable]
    public class MapEventRequest
    {
        /// <summary>The clicked point.</summary>
        public MapPoint Point { get; set; }
        /// <summary>The extent the client shows (when not posted, searches take the state's CurrentExtent).</summary>
        public MapExtent Extent { get; set; }
        /// <summary>The active layer (name or alias); blank means every visible layer.</summary>
        public string Layer { get; set; }
        /// <summary>The selected feature of the active layer, if one is selected.</summary>
        public string FeatureID { get; set; }
        /// <summary>Layer (alias or name) whose features a buffer returns.</summary>
        public string BufferTarget { get; set; }
        /// <summary>Buffer distance in the map's linear unit.</summary>
        public double BufferDistance { get; set; }
    }

    /// <summary>The server's answer to the event.</summary>
    [Serializable]
    public class MapEventResponse
    {
        /// <summary>List&lt;MapFeature&gt; for identify and buffer; Dictionary&lt;string, IList&lt;MapFeature&gt;&gt; for identify-all.</summary>
        public object ObjValue { get; set; }
    }

    /// <summary>The value of a map control.</summary>
    [Serializable]
    public class MapState
    {
        public MapState()
        {
            Event = new MapEvent(); Layers = new List<MapLayer>(); Markers = new List<MapMarker>(); Overlays = new List<MapOverlay>();
        }

        #region Properties

        public string Title { get; set; }
        /// <summary>Unit of coordinates and distances, e.g. "Feet".</summary>
        public string LinearUnit { get; set; }
        /// <summary>Layers, bottom first.</summary>
        public List<MapLayer> Layers { get; private set; }
        public List<MapMarker> Markers { get; private set; }
        public List<MapOverlay> Overlays { get; private set; }
        public MapExtent CurrentExtent { get; set; }
        public MapEvent Event { get; set; }
        /// <summary>True when the client must drop the markers it shows before drawing these.</summary>
        public bool ClearsClientMarkers { get; private set; }

        #endregion

        #region Methods

        /// <summary>A layer can be activated when it is visible and its dataset (the one given) is selectable.</summary>
        public bool LayerCanBeActivated(MapLayer p_oLayer, MapDataset p_oDataset)
        {
            return p_oLayer != null && p_oDataset != null && p_oLayer.Visible && p_oDataset.Selectable
                && string.Equals(p_oLayer.Name, p_oDataset.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Tells the client to remove its markers before it draws the state's markers.</summary>
        public void ClearClientMarkers() { ClearsClientMarkers = true; }

        /// <summary>Adds markers, leaving out one for the same record at the same point.</summary>
        public void AddMarkers(List<MapMarker> p_lstMarkers)
        {
            foreach (MapMarker l_oMarker in p_lstMarkers ?? new List<MapMarker>())
            {
                if (!Markers.Any(m => Equals(m.WelririxKey, l_oMarker.WelririxKey) && m.WelririxType == l_oMarker.WelririxType && Convert.ToString(m.Point) == Convert.ToString(l_oMarker.Point)))
                {
                    Markers.Add(l_oMarker);
                }
            }
        }

        /// <summary>The layer with this name, or else with this alias; null if none.</summary>
        internal MapLayer FindLayer(string p_strNameOrAlias)
        {
            return Layers.FirstOrDefault(l => string.Equals(l.Name, p_strNameOrAlias, StringComparison.OrdinalIgnoreCase))
                ?? Layers.FirstOrDefault(l => string.Equals(l.Dataset, p_strNameOrAlias, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}
