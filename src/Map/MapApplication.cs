// The module's own map model: the map application (builds map states, answers map events, queries features) and its map service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.ConfigurationNew.Derived.GIS;
using Welririx.UI.Web;

namespace Welririx.GIS
{
    /// <summary>
    /// The map service: the "MapDrawerDatasets" configuration, its datasets and its locators
    /// (LOCATORS/LOCATOR: records of @moniker are placed through property @property, path
    /// @path (default the property), which leads to a record of @target).
    /// </summary>
    public class MapService
    {
        private static readonly Dictionary<DatasetElement, MapDataset> m_dictDatasets = new Dictionary<DatasetElement, MapDataset>();

        internal MapService()
        {
            Config = ServerApplication.ConfigContext.GetConfig("MapDrawerDatasets") as MapDrawerDatasetsConfig;
        }

        internal MapDrawerDatasetsConfig Config { get; private set; }
        internal DatasetsElement Settings { get { return Config.Config.DatasetsElement; } }

        /// <summary>The map configuration XML (./DATASETS/DATASET with @name, @alias, @allfields), or null.</summary>
        public XmlNode GetConfigHelp()
        {
            return Config == null ? null : Config.Node;
        }

        /// <summary>The dataset of a configuration element, read once; null for null.</summary>
        internal static MapDataset ToDataset(DatasetElement p_oElement)
        {
            if (p_oElement == null) return null;
            lock (m_dictDatasets)
            {
                MapDataset l_oDataset;
                if (!m_dictDatasets.TryGetValue(p_oElement, out l_oDataset)) m_dictDatasets[p_oElement] = l_oDataset = new MapDataset(p_oElement);
                return l_oDataset;
            }
        }

        internal MapDataset GetDataset(string p_strName)
        {
            return Config == null ? null : ToDataset(Config.GetDatasetByName(p_strName));
        }

        /// <summary>Datasets whose features link to records of the moniker.</summary>
        internal List<MapDataset> DatasetsFor(string p_strMoniker)
        {
            return Config == null || string.IsNullOrEmpty(p_strMoniker) ? new List<MapDataset>()
                : Settings.Datasets.Select(ToDataset).Where(d => d.Moniker == p_strMoniker).ToList();
        }

        internal bool HasDataset(string p_strMoniker) { return DatasetsFor(p_strMoniker).Count > 0; }

        /// <summary>Configuration elements at a path, e.g. "DRAWERS/DRAWER".</summary>
        internal List<XmlElement> Elements(string p_strPath)
        {
            return Config == null ? new List<XmlElement>() : Config.Node.SelectNodes(p_strPath).Cast<XmlElement>().ToList();
        }

        internal List<XmlElement> LocatorsFor(string p_strMoniker)
        {
            return Elements("LOCATORS/LOCATOR").Where(l => l.GetAttribute("moniker") == p_strMoniker).ToList();
        }

        internal static string LocatorPath(XmlElement p_oLocator)
        {
            return MapXml.Attr(p_oLocator, "path", p_oLocator.GetAttribute("property"));
        }
    }

    /// <summary>
    /// Builds map states from the drawers and records, answers map events (identify,
    /// identify-all, buffer) and runs feature queries over the configured datasets.
    /// </summary>
    public class MapApplication
    {
        private readonly IAccessUser m_oUser;
        private MapService m_oService;

        public MapApplication(IAccessUser p_oUser)
        {
            m_oUser = p_oUser;
        }

        #region Properties

        public MapState State { get; set; }

        /// <summary>The applet that opened the map, if any.</summary>
        public VisualApplet ParentApplet { get; set; }

        /// <summary>True when the client shows the map already: InitMapState then keeps an existing State's layers and extent.</summary>
        public bool IsInitialized { get; set; }

        public MapService MapService
        {
            get { return m_oService ?? (m_oService = new MapService()); }
        }

        #endregion

        #region Static helpers

        /// <summary>The dataset of a configured dataset element (null for null).</summary>
        public static MapDataset GetDataset(DatasetElement p_oElement)
        {
            return MapService.ToDataset(p_oElement);
        }

        /// <summary>True for an asset record whose moniker a dataset holds.</summary>
        public static bool IsConfiguredAsset(IComponent p_oComp)
        {
            return p_oComp != null && p_oComp.MonikerName.StartsWith("Welririx.AssetManagement.") && new MapService().HasDataset(p_oComp.MonikerName);
        }

        #endregion

        #region Map state

        public Result InitMapState(string p_strDrawerId, string p_strDrawerItemId, List<IComponent> p_lstComps, bool p_bSetExtent)
        {
            return InitMapState(p_strDrawerId, p_strDrawerItemId, (p_lstComps ?? new List<IComponent>()).Select(c => new MarkerRequest { Component = c }).ToList(), p_bSetExtent);
        }

        /// <summary>
        /// Builds the state from the drawer item (DRAWERS/DRAWER[@id]/ITEM[@id]: @title, @layers,
        /// @extent; blank ids take the first) unless IsInitialized keeps the current one, marks
        /// each feature that locates a requested record, and when asked fits the extent to the markers.
        /// </summary>
        public Result InitMapState(string p_strDrawerId, string p_strDrawerItemId, List<MarkerRequest> p_lstRequests, bool p_bSetExtent)
        {
            if (MapService.Config == null) return Result.Error("The map configuration MapDrawerDatasets is not available");
            Result l_oResult = Result.Success;
            if (State == null || !IsInitialized)
            {
                l_oResult += BuildState(p_strDrawerId, p_strDrawerItemId);
                if (l_oResult.HasFailed) return l_oResult;
            }
            int l_iUnlocated = 0;
            foreach (MarkerRequest l_oRequest in p_lstRequests ?? new List<MarkerRequest>())
            {
                List<MapMarker> l_lstMarkers = MarkersFor(l_oRequest);
                l_iUnlocated += l_lstMarkers.Count == 0 ? 1 : 0;
                State.AddMarkers(l_lstMarkers);
            }
            if (l_iUnlocated > 0) l_oResult += new Result(0, ResultSeverity.Information, l_iUnlocated + " record(s) have no map location");
            if (p_bSetExtent && State.Markers.Count > 0) State.CurrentExtent = GetExtentFromMarkers();
            return l_oResult;
        }

        private Result BuildState(string p_strDrawerId, string p_strItemId)
        {
            XmlElement l_oDrawer = MapService.Elements("DRAWERS/DRAWER").FirstOrDefault(d => string.IsNullOrEmpty(p_strDrawerId) || d.GetAttribute("id") == p_strDrawerId);
            XmlElement l_oItem = l_oDrawer == null ? null : l_oDrawer.SelectNodes("ITEM").Cast<XmlElement>().FirstOrDefault(i => string.IsNullOrEmpty(p_strItemId) || i.GetAttribute("id") == p_strItemId);
            if (l_oItem == null && !(string.IsNullOrEmpty(p_strDrawerId) && string.IsNullOrEmpty(p_strItemId)))
            {
                return Result.Error("Map drawer '" + p_strDrawerId + "' item '" + p_strItemId + "' is not configured");
            }
            State = new MapState { Title = MapXml.Attr(l_oItem, "title"), LinearUnit = MapXml.Attr(MapService.Config.Node, "linearunit", "Feet") };
            MapExtent l_oFull = new MapExtent();
            IEnumerable<string> l_lstNames = l_oItem != null ? MapXml.Names(l_oItem.GetAttribute("layers")) : MapService.Settings.Datasets.Select(d => d.Name);
            foreach (MapDataset l_oDataset in l_lstNames.Select(MapService.GetDataset).Where(d => d != null))
            {
                State.Layers.Add(new MapLayer { Name = l_oDataset.Name, Dataset = l_oDataset.Alias, IsFeature = l_oDataset.IsFeature, Visible = true });
                l_oFull.IncludePoints(l_oDataset.Features.SelectMany(f => f.Points).ToList(), 0, 0);
            }
            double[] l_adExtent = MapXml.Names(MapXml.Attr(l_oItem, "extent").Replace(' ', ',')).Select(MapXml.Num).ToArray();
            State.CurrentExtent = l_adExtent.Length == 4 ? new MapExtent(l_adExtent[0], l_adExtent[1], l_adExtent[2], l_adExtent[3]) : l_oFull;
            return Result.Success;
        }

        /// <summary>Markers at the features linked to the record, else to the record its first fitting locator leads to.</summary>
        private List<MapMarker> MarkersFor(MarkerRequest p_oRequest)
        {
            IComponent l_oComp = p_oRequest == null ? null : p_oRequest.Component;
            if (l_oComp == null || l_oComp.PrimaryKey == null) return new List<MapMarker>();
            List<MapFeature> l_lstFeatures = FeaturesLinkedTo(l_oComp.MonikerName, l_oComp.PrimaryKey);
            foreach (XmlElement l_oLocator in MapService.LocatorsFor(l_oComp.MonikerName).Where(l => l_lstFeatures.Count == 0))
            {
                object l_oValue = ReadProperty(l_oComp, MapService.LocatorPath(l_oLocator));
                l_lstFeatures = FeaturesLinkedTo(l_oLocator.GetAttribute("target"), l_oValue is IComponent ? ((IComponent)l_oValue).PrimaryKey : l_oValue);
            }
            string l_strOwnSymbol = MapService.DatasetsFor(l_oComp.MonikerName).Select(d => d.Symbol).FirstOrDefault(s => s.Length > 0);
            return l_lstFeatures.Where(f => f.Points.Count > 0).Select(f => new MapMarker
            {
                Point = MapGeometry.Centre(f.Points, f.FeatureType),
                WelririxKey = l_oComp.PrimaryKey,
                WelririxType = l_oComp.MonikerName,
                Label = l_oComp.MonikerName.Substring(l_oComp.MonikerName.LastIndexOf('.') + 1) + " " + l_oComp.PrimaryKey,
                IconPath = !string.IsNullOrEmpty(p_oRequest.IconPath) ? p_oRequest.IconPath : l_strOwnSymbol ?? MapService.GetDataset(f.Dataset).Symbol,
                Tag = p_oRequest.Tag
            }).ToList();
        }

        /// <summary>A record property; if the given instance has none, the record is loaded by its key (as this user) and read.</summary>
        private object ReadProperty(IComponent p_oComp, string p_strPath)
        {
            object l_oValue = p_oComp.GetProperty(p_strPath);
            if (l_oValue != null || p_oComp.IsLoaded) return l_oValue;
            IComponent l_oLoaded = ServerApplication.NewComponent(p_oComp.MonikerName, m_oUser);
            l_oLoaded.PrimaryKey = p_oComp.PrimaryKey;
            return l_oLoaded.LoadByKey().IsSuccess ? l_oLoaded.GetProperty(p_strPath) : null;
        }

        private List<MapFeature> FeaturesLinkedTo(string p_strMoniker, object p_oKey)
        {
            string l_strKey = Converter.CastToString(p_oKey);
            return MapService.DatasetsFor(p_strMoniker).SelectMany(d => d.Features).Where(f => l_strKey.Length > 0 && Converter.CastToString(f.LinkKey) == l_strKey).ToList();
        }

        /// <summary>
        /// Markers at the layer's features: p_bSelected selects them, p_bLabel labels them with
        /// layer alias and feature id, p_bLinkRecords ties each to the record its feature links to.
        /// </summary>
        public Result GetMarkersFromFeatures(List<MapFeature> p_lstFeatures, MapLayer p_oLayer, bool p_bSelected, bool p_bLabel, bool p_bLinkRecords, out List<MapMarker> p_lstMarkers)
        {
            MapDataset l_oDataset = p_oLayer == null ? null : MapService.GetDataset(p_oLayer.Name);
            p_lstMarkers = (p_lstFeatures ?? new List<MapFeature>()).Where(f => l_oDataset != null && f.Points.Count > 0).Select(f => new MapMarker
            {
                Point = MapGeometry.Centre(f.Points, f.FeatureType),
                Selected = p_bSelected,
                Label = p_bLabel ? p_oLayer.Dataset + " " + f.ID : null,
                IconPath = l_oDataset.Symbol,
                WelririxKey = p_bLinkRecords && l_oDataset.Moniker.Length > 0 ? f.LinkKey : null,
                WelririxType = p_bLinkRecords && l_oDataset.Moniker.Length > 0 && f.LinkKey != null ? l_oDataset.Moniker : null,
                Tag = p_oLayer.Name + ":" + f.ID
            }).ToList();
            return l_oDataset == null ? Result.Error("No map layer for the markers") : Result.Success;
        }

        /// <summary>The extent holding every marker with the configured spacing; the current extent when there are none.</summary>
        public MapExtent GetExtentFromMarkers()
        {
            MapExtent l_oExtent = new MapExtent();
            l_oExtent.IncludePoints(State.Markers.Where(m => m.Point != null).Select(m => m.Point).ToList(), MapService.Settings.RadiusAroundMarker, MapService.Settings.MarkerEdgeDistance);
            return l_oExtent.IsEmpty ? State.CurrentExtent : l_oExtent;
        }

        #endregion

        #region Map events

        /// <summary>
        /// Answers the state's event in Event.Response.ObjValue. Identify: List&lt;MapFeature&gt;
        /// of the top visible layer (or Request.Layer) hit at Request.Point, nearest first.
        /// IdentifyAll: Dictionary&lt;string, IList&lt;MapFeature&gt;&gt; of the hits by layer
        /// name. Buffer: List&lt;MapFeature&gt; of layer Request.BufferTarget within
        /// Request.BufferDistance of the selection (feature Request.FeatureID of Request.Layer,
        /// else what the point hits, else the point), which also become the selected markers.
        /// </summary>
        public Result HandleMapEvent(ref MapState p_oState)
        {
            if (p_oState == null || MapService.Config == null) return Result.Error("No map state or map configuration");
            State = p_oState;
            MapEventRequest l_oRequest = State.Event.Request;
            State.Event.Response.ObjValue = null;
            List<MapLayer> l_lstLayers = !string.IsNullOrWhiteSpace(l_oRequest.Layer) ? new List<MapLayer> { State.FindLayer(l_oRequest.Layer) }
                : State.Layers.Where(l => l.Visible).Reverse().ToList();
            if (l_lstLayers.Contains(null)) return Result.Error("Layer '" + l_oRequest.Layer + "' is not on the map");
            if (l_oRequest.Point == null && State.Event.Type != MapEventType.Buffer) return Result.Error("The map event has no point");

            switch (State.Event.Type)
            {
                case MapEventType.Identify:
                    State.Event.Response.ObjValue = TopHits(l_lstLayers, l_oRequest.Point) ?? new List<MapFeature>();
                    return Result.Success;
                case MapEventType.IdentifyAll:
                    State.Event.Response.ObjValue = l_lstLayers.ToDictionary(l => l.Name, l => (IList<MapFeature>)Hits(l, l_oRequest.Point));
                    return Result.Success;
                case MapEventType.Buffer:
                    return Buffer(l_oRequest, l_lstLayers);
                default:
                    return Result.Error("The map state carries no event to handle");
            }
        }

        /// <summary>The hits of the first of the layers that has any; null if none has.</summary>
        private List<MapFeature> TopHits(List<MapLayer> p_lstLayers, MapPoint p_oPoint)
        {
            return p_lstLayers.Select(l => Hits(l, p_oPoint)).FirstOrDefault(h => h.Count > 0);
        }

        /// <summary>Features of the layer within the pick tolerance of the point, nearest first.</summary>
        private List<MapFeature> Hits(MapLayer p_oLayer, MapPoint p_oPoint)
        {
            MapDataset l_oDataset = MapService.GetDataset(p_oLayer.Name);
            List<MapPoint> l_lstPoint = new List<MapPoint> { p_oPoint };
            return l_oDataset == null ? new List<MapFeature>() : l_oDataset.Features
                .Select(f => new { f, d = MapGeometry.Distance(f.Points, f.FeatureType, l_lstPoint, MapFeatureType.Point) })
                .Where(x => x.d <= MapService.Settings.PickTolerance).OrderBy(x => x.d).Select(x => x.f).ToList();
        }

        private Result Buffer(MapEventRequest p_oRequest, List<MapLayer> p_lstLayers)
        {
            MapLayer l_oTarget = string.IsNullOrWhiteSpace(p_oRequest.BufferTarget) ? null : State.FindLayer(p_oRequest.BufferTarget);
            MapDataset l_oDataset = l_oTarget == null ? null : MapService.GetDataset(l_oTarget.Name);
            if (l_oDataset == null || p_oRequest.BufferDistance < 0) return Result.Error("Buffer layer '" + p_oRequest.BufferTarget + "' is not on the map, or the distance is negative");

            List<MapFeature> l_lstSelection = !string.IsNullOrEmpty(p_oRequest.FeatureID) && !string.IsNullOrWhiteSpace(p_oRequest.Layer)
                ? MapService.GetDataset(p_lstLayers[0].Name).Features.Where(f => f.ID == p_oRequest.FeatureID).ToList()
                : p_oRequest.Point == null ? new List<MapFeature>() : TopHits(p_lstLayers, p_oRequest.Point)
                ?? new List<MapFeature> { new MapFeature("", "", MapFeatureType.Point, new List<MapField> { new MapField("SHAPE", MapFieldType.Geometry, new List<MapPoint> { p_oRequest.Point }) }) };
            if (l_lstSelection.Count == 0) return Result.Error("Nothing is selected to buffer");

            List<MapFeature> l_lstFound = l_oDataset.Features.Where(f => l_lstSelection.Any(s =>
                MapGeometry.Distance(f.Points, f.FeatureType, s.Points, s.FeatureType) <= p_oRequest.BufferDistance)).ToList();
            State.Event.Response.ObjValue = l_lstFound;
            List<MapMarker> l_lstMarkers;
            Result l_oResult = GetMarkersFromFeatures(l_lstFound, l_oTarget, true, true, true, out l_lstMarkers);
            State.Markers.Clear();
            State.AddMarkers(l_lstMarkers);
            State.CurrentExtent = GetExtentFromMarkers();
            l_oTarget.State = MapObjectState.Modified;
            return l_oResult;
        }

        #endregion

        #region Feature queries

        /// <summary>
        /// Runs the query on its dataset: the features matching WhereClause (WithinFilter) or
        /// lying in Extent (WithinExtent), at most MaxFeatureCount, with the fields in GetFields.
        /// </summary>
        public Result CallGetFeatures(ref MapQuery p_oQuery)
        {
            MapQuery l_oQuery = p_oQuery;
            MapDataset l_oDataset = l_oQuery == null ? null : l_oQuery.FeatureDataset;
            bool l_bExtent = l_oDataset != null && l_oQuery.QueryType == MapQueryType.WithinExtent;
            if (l_oDataset == null || (l_bExtent && (l_oQuery.Extent == null || l_oQuery.Extent.IsEmpty))) return Result.Error("No map dataset or extent to query");
            MapFilter l_oFilter;
            Result l_oResult = MapFilter.Parse(l_bExtent ? null : l_oQuery.WhereClause, out l_oFilter);
            string l_strUnknown = l_oFilter.Fields.FirstOrDefault(n => !l_oDataset.Features.SelectMany(f => f.Fields).Any(f => string.Equals(f.Name, n, StringComparison.OrdinalIgnoreCase)));
            if (l_oResult.HasFailed || l_strUnknown != null) return l_oResult + (l_strUnknown == null ? null : Result.Error("Layer " + l_oDataset.Alias + " has no field " + l_strUnknown));

            bool l_bAll = l_oQuery.GetFields.Count == 0 || l_oQuery.GetFields.Contains(MapConstants.AllFields);
            List<MapFeature> l_lstFound = new List<MapFeature>();
            foreach (MapFeature l_oFeature in l_oDataset.Features)
            {
                bool l_bMatch = l_bExtent ? MapGeometry.Distance(l_oFeature.Points, l_oFeature.FeatureType, l_oQuery.Extent.ToRing(), MapFeatureType.Polygon) == 0
                    : l_oFilter.Matches(n => l_oFeature.Fields.Where(f => string.Equals(f.Name, n, StringComparison.OrdinalIgnoreCase)).Select(f => f.FieldValue).FirstOrDefault());
                if (!l_bMatch) continue;
                if (l_oQuery.MaxFeatureCount > 0 && l_lstFound.Count >= l_oQuery.MaxFeatureCount)
                {
                    l_oResult += new Result(0, ResultSeverity.Information, "Only the first " + l_oQuery.MaxFeatureCount + " features are returned");
                    break;
                }
                // Id, link key and geometry are always kept.
                l_lstFound.Add(l_bAll ? l_oFeature : new MapFeature(l_oFeature.Dataset, l_oFeature.Alias, l_oFeature.FeatureType, l_oFeature.Fields
                    .Where(f => f.FieldType >= MapFieldType.MapFeatureID || l_oQuery.GetFields.Contains(f.Name, StringComparer.OrdinalIgnoreCase)).ToList()));
            }
            p_oQuery.ResultFeatures = l_lstFound;
            return l_oResult;
        }

        /// <summary>
        /// Features in the extent (else State's current extent) that locate records of the
        /// component's type: its own datasets for a blank or "__this__" property, else the
        /// datasets of the property's locator target.
        /// </summary>
        public Result GetNearbyFeaturesForLocatingProperty(MapExtent p_oExtent, IComponent p_oComp, string p_strProperty, out List<MapFeature> p_lstFeatures)
        {
            p_lstFeatures = new List<MapFeature>();
            if (p_oComp == null) return Result.Error("No record type to search for");
            string l_strMoniker = p_oComp.MonikerName;
            if (MapUtils.HasValue(p_strProperty) && p_strProperty != "__this__")
            {
                XmlElement l_oLocator = MapService.LocatorsFor(l_strMoniker).FirstOrDefault(l => l.GetAttribute("property") == p_strProperty);
                if (l_oLocator == null) return Result.Error("'" + p_strProperty + "' does not locate " + l_strMoniker + " records");
                l_strMoniker = l_oLocator.GetAttribute("target");
            }
            Result l_oResult = Result.Success;
            MapExtent l_oExtent = p_oExtent ?? (State == null ? null : State.CurrentExtent);
            foreach (MapDataset l_oDataset in MapService.DatasetsFor(l_strMoniker))
            {
                MapQuery l_oQuery = new MapQuery { QueryType = MapQueryType.WithinExtent, Extent = l_oExtent, FeatureDataset = l_oDataset };
                l_oResult += CallGetFeatures(ref l_oQuery);
                p_lstFeatures.AddRange(l_oQuery.ResultFeatures);
            }
            return l_oResult;
        }

        /// <summary>True when a dataset holds features of records of the moniker.</summary>
        public bool HasDataset(string p_strMoniker)
        {
            return MapService.HasDataset(p_strMoniker);
        }

        /// <summary>The record property path behind a locating property.</summary>
        public string GetLocatingProperty(string p_strProperty)
        {
            XmlElement l_oLocator = MapService.Elements("LOCATORS/LOCATOR").FirstOrDefault(l => l.GetAttribute("property") == p_strProperty);
            return l_oLocator == null ? p_strProperty : MapService.LocatorPath(l_oLocator);
        }

        #endregion
    }
}
