// The module's own map model: the user's GIS preferences (last search type, My Queries shown on load or not), kept in the user's preferences.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;

namespace Welririx.GIS
{
    /// <summary>
    /// GIS settings read from and saved to the user's preferences. The My Queries lists are
    /// comma-separated query keys; a user who has set neither gets the saved map queries
    /// (Welririx.GIS.MapQuery records) split by their ShowOnLoad flag.
    /// </summary>
    public class GISPreferences
    {
        #region Constants

        private const string m_KEY_LASTSEARCHTYPE = "GIS.LastSearchType";
        private const string m_KEY_SHOWTURNEDON = "GIS.MyQueries.ShowTurnedOn";
        private const string m_KEY_SHOWTURNEDOFF = "GIS.MyQueries.ShowTurnedOff";

        #endregion

        public GISPreferences(UserPreferences p_oPrefs)
        {
            LastSearchType = Converter.CastToString(p_oPrefs.GetValue(m_KEY_LASTSEARCHTYPE));
            string l_strOn = Converter.CastToString(p_oPrefs.GetValue(m_KEY_SHOWTURNEDON));
            string l_strOff = Converter.CastToString(p_oPrefs.GetValue(m_KEY_SHOWTURNEDOFF));
            if (l_strOn.Length == 0 && l_strOff.Length == 0)
            {
                List<DataRow> l_lstQueries = !DataProvider.Default.HasRecords(MapQueryComponent.MapQueryMoniker) ? new List<DataRow>()
                    : DataProvider.Default.Search(MapQueryComponent.MapQueryMoniker, null, null, null, true).Rows.Cast<DataRow>().ToList();
                ShowTurnedOn = l_lstQueries.Where(r => Equals(r["MapQuery.ShowOnLoad"], true)).Select(r => Converter.CastToInt(r["MapQuery.MapQueryKey"])).ToList();
                ShowTurnedOff = l_lstQueries.Where(r => !Equals(r["MapQuery.ShowOnLoad"], true)).Select(r => Converter.CastToInt(r["MapQuery.MapQueryKey"])).ToList();
            }
            else
            {
                ShowTurnedOn = Keys(l_strOn);
                ShowTurnedOff = Keys(l_strOff);
            }
        }

        #region Properties

        /// <summary>The search type (record moniker) the user chose last.</summary>
        public string LastSearchType { get; set; }

        /// <summary>Keys of the My Queries run when the map opens.</summary>
        public IEnumerable<int> ShowTurnedOn { get; private set; }

        /// <summary>Keys of the My Queries listed but not run when the map opens.</summary>
        public IEnumerable<int> ShowTurnedOff { get; private set; }

        #endregion

        /// <summary>Writes the last search type into the preferences (the user's own when none are given) and saves them.</summary>
        public Result SavePreferences(UserPreferences p_oPrefs, IAccessUser p_oUser)
        {
            UserPreferences l_oPrefs = p_oPrefs ?? p_oUser.Preferences;
            l_oPrefs.SetValue(m_KEY_LASTSEARCHTYPE, LastSearchType ?? "");
            return l_oPrefs.Save();
        }

        private static List<int> Keys(string p_strList)
        {
            return p_strList.Split(',').Select(s => { int l_iKey; return int.TryParse(s.Trim(), out l_iKey) ? (int?)l_iKey : null; })
                .Where(k => k.HasValue).Select(k => k.Value).ToList();
        }
    }
}
