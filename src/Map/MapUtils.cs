// The module's own map model: small map helpers (key and value checks, a record type's locating properties).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Welririx.Core.Business;

namespace Welririx.GIS
{
    /// <summary>Map helpers.</summary>
    public static class MapUtils
    {
        /// <summary>True for a record key: not null or blank, and above 0 when it is a number.</summary>
        public static bool ValidKey(object p_oKey)
        {
            if (p_oKey == null || p_oKey is DBNull) return false;
            string l_strKey = Convert.ToString(p_oKey, CultureInfo.InvariantCulture).Trim();
            double l_dKey;
            if (double.TryParse(l_strKey, NumberStyles.Float, CultureInfo.InvariantCulture, out l_dKey)) return l_dKey > 0;
            return l_strKey.Length > 0;
        }

        /// <summary>True when the text is not null, empty or white space.</summary>
        public static bool HasValue(string p_strValue)
        {
            return !string.IsNullOrWhiteSpace(p_strValue);
        }

        /// <summary>
        /// The properties through which records of the component's type are found on the map:
        /// "__this__" first when a dataset holds the records themselves, then the configured
        /// locating properties. Empty when the map knows neither.
        /// </summary>
        public static string[] GetSelfLocatingProperties(IComponent p_oComp)
        {
            MapService l_oService = new MapService();
            List<string> l_lstProperties = new List<string>();
            if (p_oComp == null) return l_lstProperties.ToArray();
            if (l_oService.HasDataset(p_oComp.MonikerName)) l_lstProperties.Add("__this__");
            l_lstProperties.AddRange(l_oService.LocatorsFor(p_oComp.MonikerName).Select(l => l.GetAttribute("property")));
            return l_lstProperties.ToArray();
        }
    }
}
