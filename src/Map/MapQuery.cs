// The module's own map model: an attribute query on a dataset, and the where-clause filter it and the saved map queries use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.GIS
{
    /// <summary>How a map query selects features.</summary>
    public enum MapQueryType { WithinFilter, WithinExtent }

    /// <summary>A feature query on one dataset and its results.</summary>
    [Serializable]
    public class MapQuery
    {
        public MapQuery()
        {
            GetFields = new List<string>();
            ResultFeatures = new List<MapFeature>();
        }

        /// <summary>Most features returned; 0 or less means no limit.</summary>
        public int MaxFeatureCount { get; set; }
        public MapQueryType QueryType { get; set; }
        /// <summary>Attribute fields to return (MapConstants.AllFields for all).</summary>
        public List<string> GetFields { get; private set; }
        public MapDataset FeatureDataset { get; set; }
        /// <summary>"field op value" conditions joined with AND / OR (AND binds first); blank matches all.</summary>
        public string WhereClause { get; set; }
        /// <summary>Extent for WithinExtent queries.</summary>
        public MapExtent Extent { get; set; }
        public List<MapFeature> ResultFeatures { get; set; }
    }

    /// <summary>
    /// A parsed where clause: OR of AND groups of "field op value", op among = &lt;&gt; != &lt; &gt; &lt;= &gt;= LIKE.
    /// Values may be quoted with ' or "; LIKE takes % and _ wildcards. Numbers and dates compare as such, text ignores case.
    /// </summary>
    internal class MapFilter
    {
        private static readonly Regex m_oJoin = new Regex(@"\s+(AND|OR)\s+(?=(?:[^']*'[^']*')*[^']*$)", RegexOptions.IgnoreCase);
        private static readonly Regex m_oCondition = new Regex(@"^\s*(?<f>[A-Za-z_][\w.]*)\s*(?<op><=|>=|<>|!=|=|<|>|\bLIKE\b)\s*(?<v>.*?)\s*$", RegexOptions.IgnoreCase);

        private readonly List<List<string[]>> m_lstGroups = new List<List<string[]>>();

        /// <summary>Field names the clause refers to.</summary>
        public IEnumerable<string> Fields
        {
            get { return m_lstGroups.SelectMany(g => g).Select(c => c[0]).Distinct(StringComparer.OrdinalIgnoreCase); }
        }

        /// <summary>Parses a clause; a blank clause gives a filter that matches everything.</summary>
        public static Result Parse(string p_strClause, out MapFilter p_oFilter)
        {
            p_oFilter = new MapFilter();
            if (string.IsNullOrWhiteSpace(p_strClause)) return Result.Success;

            string[] l_astrParts = m_oJoin.Split(p_strClause.Trim());
            List<string[]> l_lstGroup = new List<string[]>();
            p_oFilter.m_lstGroups.Add(l_lstGroup);
            for (int i = 0; i < l_astrParts.Length; i++)
            {
                if (i % 2 == 1)
                {
                    // Split keeps the captured joiner at odd positions; OR starts a new AND group.
                    if (l_astrParts[i].Equals("OR", StringComparison.OrdinalIgnoreCase))
                    {
                        p_oFilter.m_lstGroups.Add(l_lstGroup = new List<string[]>());
                    }
                    continue;
                }
                Match l_oMatch = m_oCondition.Match(l_astrParts[i]);
                if (!l_oMatch.Success || l_oMatch.Groups["v"].Value.Length == 0)
                {
                    return Result.Error("Cannot read the condition '" + l_astrParts[i].Trim() + "'");
                }
                string l_strValue = l_oMatch.Groups["v"].Value;
                if (l_strValue.Length > 1 && (l_strValue[0] == '\'' || l_strValue[0] == '"') && l_strValue[l_strValue.Length - 1] == l_strValue[0])
                {
                    l_strValue = l_strValue.Substring(1, l_strValue.Length - 2).Replace("''", "'");
                }
                l_lstGroup.Add(new[] { l_oMatch.Groups["f"].Value, l_oMatch.Groups["op"].Value.ToUpperInvariant(), l_strValue });
            }
            return Result.Success;
        }

        /// <summary>True when any AND group holds for the values p_fnValue gives for field names.</summary>
        public bool Matches(Func<string, object> p_fnValue)
        {
            return m_lstGroups.Count == 0 || m_lstGroups.Any(g => g.All(c => Test(p_fnValue(c[0]), c[1], c[2])));
        }

        private static bool Test(object p_oActual, string p_strOp, string p_strValue)
        {
            // A related record compares by its key.
            if (p_oActual is IComponent) p_oActual = ((IComponent)p_oActual).PrimaryKey;
            string l_strActual = p_oActual is DateTime ? ((DateTime)p_oActual).ToString("s") : Converter.CastToString(p_oActual);
            if (p_strOp == "LIKE")
            {
                string l_strPattern = "^" + Regex.Escape(p_strValue).Replace("%", ".*").Replace("_", ".") + "$";
                return Regex.IsMatch(l_strActual, l_strPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }

            int l_iCompare;
            double l_dA, l_dB;
            DateTime l_dtA, l_dtB;
            if (double.TryParse(l_strActual, NumberStyles.Float, CultureInfo.InvariantCulture, out l_dA)
                && double.TryParse(p_strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out l_dB))
            {
                l_iCompare = l_dA.CompareTo(l_dB);
            }
            else if (DateTime.TryParse(l_strActual, CultureInfo.InvariantCulture, DateTimeStyles.None, out l_dtA)
                && DateTime.TryParse(p_strValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out l_dtB))
            {
                l_iCompare = l_dtA.CompareTo(l_dtB);
            }
            else
            {
                l_iCompare = string.Compare(l_strActual, p_strValue, StringComparison.OrdinalIgnoreCase);
            }

            switch (p_strOp)
            {
                case "=": return l_iCompare == 0;
                case "<>":
                case "!=": return l_iCompare != 0;
                case "<": return l_iCompare < 0;
                case ">": return l_iCompare > 0;
                case "<=": return l_iCompare <= 0;
                default: return l_iCompare >= 0;
            }
        }
    }
}
