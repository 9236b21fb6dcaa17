// The module's own map model: planar geometry used by identify, buffer and extent searches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welririx.GIS
{
    /// <summary>Distances between points, lines and polygons in map units.</summary>
    internal static class MapGeometry
    {
        /// <summary>
        /// Shortest distance between two geometries; 0 when they touch, cross, or one lies inside
        /// a polygon of the other.
        /// </summary>
        public static double Distance(List<MapPoint> a, MapFeatureType ta, List<MapPoint> b, MapFeatureType tb)
        {
            if (a.Count == 0 || b.Count == 0) return double.MaxValue;
            if ((ta == MapFeatureType.Polygon && b.Any(p => Inside(p, a))) || (tb == MapFeatureType.Polygon && a.Any(p => Inside(p, b))))
            {
                return 0;
            }
            List<MapPoint[]> l_lstA = Segments(a, ta);
            List<MapPoint[]> l_lstB = Segments(b, tb);
            double l_dMin = double.MaxValue;
            foreach (MapPoint[] s in l_lstA)
            {
                foreach (MapPoint[] t in l_lstB)
                {
                    if (Cross(s[0], s[1], t[0], t[1])) return 0;
                    l_dMin = Math.Min(l_dMin, Math.Min(Math.Min(ToSegment(s[0], t[0], t[1]), ToSegment(s[1], t[0], t[1])),
                                                       Math.Min(ToSegment(t[0], s[0], s[1]), ToSegment(t[1], s[0], s[1]))));
                }
            }
            return l_dMin;
        }

        /// <summary>The point that stands for a geometry: the point, the middle vertex of a line, the vertex mean of a polygon.</summary>
        public static MapPoint Centre(List<MapPoint> p, MapFeatureType t)
        {
            if (p.Count == 0) return null;
            if (t == MapFeatureType.Line) return p[p.Count / 2];
            return new MapPoint(p.Average(x => x.X), p.Average(x => x.Y));
        }

        /// <summary>A point as a one-vertex segment, a line as its segments, a polygon as its closed ring.</summary>
        private static List<MapPoint[]> Segments(List<MapPoint> p, MapFeatureType t)
        {
            List<MapPoint[]> l_lst = new List<MapPoint[]>();
            if (p.Count == 1) l_lst.Add(new[] { p[0], p[0] });
            for (int i = 0; i + 1 < p.Count; i++) l_lst.Add(new[] { p[i], p[i + 1] });
            if (t == MapFeatureType.Polygon && p.Count > 2) l_lst.Add(new[] { p[p.Count - 1], p[0] });
            return l_lst;
        }

        private static double ToSegment(MapPoint p, MapPoint a, MapPoint b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double l_dLen = dx * dx + dy * dy;
            double u = l_dLen == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / l_dLen));
            double x = a.X + u * dx - p.X, y = a.Y + u * dy - p.Y;
            return Math.Sqrt(x * x + y * y);
        }

        private static double Side(MapPoint a, MapPoint b, MapPoint c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        /// <summary>Proper crossing of two segments (touching is caught by the distance test).</summary>
        private static bool Cross(MapPoint a, MapPoint b, MapPoint c, MapPoint d)
        {
            double d1 = Side(a, b, c), d2 = Side(a, b, d), d3 = Side(c, d, a), d4 = Side(c, d, b);
            return d1 * d2 < 0 && d3 * d4 < 0;
        }

        /// <summary>Ray-casting point-in-polygon test.</summary>
        private static bool Inside(MapPoint p, List<MapPoint> ring)
        {
            bool l_bIn = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                if ((ring[i].Y > p.Y) != (ring[j].Y > p.Y)
                    && p.X < (ring[j].X - ring[i].X) * (p.Y - ring[i].Y) / (ring[j].Y - ring[i].Y) + ring[i].X)
                {
                    l_bIn = !l_bIn;
                }
            }
            return l_bIn;
        }
    }
}
