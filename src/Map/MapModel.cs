// The module's own map model: points, extents, fields, features, datasets, layers, markers and overlays.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Welririx.Core.Business;
using Welririx.Core.ConfigurationNew.Derived.GIS;

namespace Welririx.GIS
{
    #region Geometry values

    /// <summary>A position in map units.</summary>
    [Serializable]
    public class MapPoint
    {
        public MapPoint(double x, double y) { X = x; Y = y; }

        public double X { get; set; }
        public double Y { get; set; }

        public override string ToString() { return MapXml.Text(X) + " " + MapXml.Text(Y); }
    }

    /// <summary>A rectangle in map units; a new one is empty until points are included.</summary>
    [Serializable]
    public class MapExtent
    {
        public MapExtent() : this(double.MaxValue, double.MaxValue, double.MinValue, double.MinValue) { }

        public MapExtent(double minX, double minY, double maxX, double maxY)
        {
            MinX = minX; MinY = minY; MaxX = maxX; MaxY = maxY;
        }

        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MaxX { get; set; }
        public double MaxY { get; set; }

        public bool IsEmpty { get { return MinX > MaxX || MinY > MaxY; } }

        /// <summary>Grows to hold every point with p_dRadius around it, then adds p_dEdgeDistance on each side.</summary>
        public void IncludePoints(List<MapPoint> p_lstPoints, double p_dRadius, double p_dEdgeDistance)
        {
            if (p_lstPoints == null || p_lstPoints.Count == 0) return;
            MinX = Math.Min(MinX, p_lstPoints.Min(p => p.X) - p_dRadius) - p_dEdgeDistance;
            MinY = Math.Min(MinY, p_lstPoints.Min(p => p.Y) - p_dRadius) - p_dEdgeDistance;
            MaxX = Math.Max(MaxX, p_lstPoints.Max(p => p.X) + p_dRadius) + p_dEdgeDistance;
            MaxY = Math.Max(MaxY, p_lstPoints.Max(p => p.Y) + p_dRadius) + p_dEdgeDistance;
        }

        internal List<MapPoint> ToRing()
        {
            return new List<MapPoint> { new MapPoint(MinX, MinY), new MapPoint(MaxX, MinY), new MapPoint(MaxX, MaxY), new MapPoint(MinX, MaxY) };
        }

        public override string ToString() { return string.Join(" ", new[] { MinX, MinY, MaxX, MaxY }.Select(MapXml.Text)); }
    }

    public enum MapFeatureType { Point, Line, Polygon }

    /// <summary>Whether a map object changed since the client last drew it.</summary>
    public enum MapObjectState { Unchanged, Modified }

    #endregion

    #region Features and datasets

    /// <summary>Field kinds. Geometry and GeoPositioning are one kind: the feature's List&lt;MapPoint&gt;.</summary>
    public enum MapFieldType { String, Number, MapFeatureID, LinkKey, Geometry, GeoPositioning = Geometry }

    [Serializable]
    public class MapField
    {
        public MapField(string name, MapFieldType fieldType, object fieldValue)
        {
            Name = name; FieldType = fieldType; FieldValue = fieldValue;
        }

        public string Name { get; private set; }
        public MapFieldType FieldType { get; private set; }
        /// <summary>Text, the link key (int when numeric), or List&lt;MapPoint&gt; for geometry.</summary>
        public object FieldValue { get; private set; }
    }

    /// <summary>A feature: its id (text), link key, attributes and geometry, as fields.</summary>
    [Serializable]
    public class MapFeature
    {
        public MapFeature(string dataset, string alias, MapFeatureType featureType, List<MapField> fields)
        {
            Dataset = dataset; Alias = alias; FeatureType = featureType; Fields = fields;
        }

        /// <summary>Name of the feature's dataset (layer).</summary>
        internal string Dataset { get; private set; }
        /// <summary>Alias of the feature's layer.</summary>
        public string Alias { get; private set; }
        public MapFeatureType FeatureType { get; private set; }
        public List<MapField> Fields { get; private set; }

        internal List<MapPoint> Points { get { return (List<MapPoint>)GetField(MapFieldType.Geometry).FieldValue; } }
        internal string ID { get { return (string)GetField(MapFieldType.MapFeatureID).FieldValue; } }
        internal object LinkKey { get { MapField f = GetField(MapFieldType.LinkKey); return f == null ? null : f.FieldValue; } }

        /// <summary>The first field of the kind, or null.</summary>
        public MapField GetField(MapFieldType p_eType)
        {
            return Fields.FirstOrDefault(f => f.FieldType == p_eType);
        }

        /// <summary>The distinct record keys the features link to.</summary>
        public static List<object> GetLinkKeys(List<MapFeature> p_lstFeatures)
        {
            return (p_lstFeatures ?? new List<MapFeature>()).Select(f => f.LinkKey).Where(k => k != null).Distinct().ToList();
        }
    }

    /// <summary>
    /// A configured dataset read into features. DATASET attributes: geometry (Point|Line|Polygon),
    /// layertype (Feature|Overlay), moniker and linkfield (the records it locates), symbol,
    /// allfields, selectable; FEATURE attributes: id, link, one per field, xy ("x y, x y, ...").
    /// </summary>
    [Serializable]
    public class MapDataset
    {
        internal MapDataset(DatasetElement p_oElement)
        {
            XmlElement e = p_oElement.Element;
            Name = p_oElement.Name;
            Alias = p_oElement.Alias;
            Moniker = e.GetAttribute("moniker");
            Symbol = e.GetAttribute("symbol");
            Selectable = e.GetAttribute("selectable") != "false";
            IsFeature = e.GetAttribute("layertype") != "Overlay";
            FeatureType = (MapFeatureType)Enum.Parse(typeof(MapFeatureType), MapXml.Attr(e, "geometry", "Point"), true);
            FieldNames = MapXml.Names(e.GetAttribute("allfields"));
            string l_strLinkField = MapXml.Attr(e, "linkfield", "LINKKEY");
            Features = new List<MapFeature>();
            foreach (XmlElement f in e.SelectNodes("FEATURE"))
            {
                List<MapField> l_lstFields = new List<MapField> { new MapField("ID", MapFieldType.MapFeatureID, f.GetAttribute("id")) };
                int l_iKey;
                string l_strLink = f.GetAttribute("link");
                if (Moniker.Length > 0 && l_strLink.Length > 0)
                {
                    l_lstFields.Add(new MapField(l_strLinkField, MapFieldType.LinkKey, int.TryParse(l_strLink, out l_iKey) ? (object)l_iKey : l_strLink));
                }
                l_lstFields.AddRange(FieldNames.Select(n => new MapField(n, MapXml.IsNumber(f.GetAttribute(n)) ? MapFieldType.Number : MapFieldType.String, f.GetAttribute(n))));
                l_lstFields.Add(new MapField("SHAPE", MapFieldType.Geometry, f.GetAttribute("xy").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => p.Trim().Split(' ')).Select(p => new MapPoint(MapXml.Num(p[0]), MapXml.Num(p[p.Length - 1]))).ToList()));
                Features.Add(new MapFeature(Name, Alias, FeatureType, l_lstFields));
            }
        }

        public string Name { get; private set; }
        public string Alias { get; private set; }
        /// <summary>Moniker of the records the features link to (empty: none).</summary>
        public string Moniker { get; private set; }
        public string Symbol { get; private set; }
        public bool Selectable { get; private set; }
        /// <summary>Feature layers are drawn as markers, the others as overlays.</summary>
        public bool IsFeature { get; private set; }
        public MapFeatureType FeatureType { get; private set; }
        public List<string> FieldNames { get; private set; }
        internal List<MapFeature> Features { get; private set; }
    }

    /// <summary>Reading values of the map configuration XML.</summary>
    internal static class MapXml
    {
        public static string Attr(XmlElement e, string p_strName, string p_strDefault = "")
        {
            return e != null && e.HasAttribute(p_strName) ? e.GetAttribute(p_strName) : p_strDefault;
        }

        public static List<string> Names(string p_strList)
        {
            return p_strList.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
        }

        public static bool IsNumber(string s)
        {
            double d;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        public static double Num(string s) { return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }

        public static string Text(double d) { return d.ToString(CultureInfo.InvariantCulture); }
    }

    #endregion

    #region Layers, markers, overlays

    /// <summary>A layer of the map: Name is the dataset name, Dataset its alias.</summary>
    [Serializable]
    public class MapLayer
    {
        public string Name { get; set; }
        public string Dataset { get; set; }
        public bool IsFeature { get; set; }
        public bool IsOverlay { get { return !IsFeature; } }
        public bool Visible { get; set; }
        public MapObjectState State { get; set; }
    }

    /// <summary>A marker for a record (WelririxType = moniker, WelririxKey = key) or a feature.</summary>
    [Serializable]
    public class MapMarker
    {
        public MapPoint Point { get; set; }
        public object WelririxKey { get; set; }
        public string WelririxType { get; set; }
        public string Label { get; set; }
        public string IconPath { get; set; }
        public string Tag { get; set; }
        public bool Selected { get; set; }
    }

    /// <summary>A shape drawn over the map.</summary>
    [Serializable]
    public class MapOverlay
    {
        public MapOverlay(string name, MapFeatureType featureType, List<MapPoint> points)
        {
            Name = name; FeatureType = featureType; Points = points;
        }

        public string Name { get; private set; }
        public MapFeatureType FeatureType { get; private set; }
        public List<MapPoint> Points { get; private set; }
    }

    /// <summary>A record to mark on the map, with an optional icon and tag.</summary>
    [Serializable]
    public class MarkerRequest
    {
        public IComponent Component { get; set; }
        public string IconPath { get; set; }
        public string Tag { get; set; }
    }

    /// <summary>A record handed to the map drawer directly: its moniker and key.</summary>
    [Serializable]
    public class DirectMapDrawerCallItem
    {
        public string Moniker { get; set; }
        public object Key { get; set; }
    }

    /// <summary>A component that knows its own place on the map.</summary>
    public interface IGISComponent : IComponent { }

    public static class MapConstants
    {
        /// <summary>Field list entry that asks a query for every field.</summary>
        public const string AllFields = "*";
    }

    #endregion
}
