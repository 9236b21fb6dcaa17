// The module's own map model: saved map queries ("My Queries"), records of Welririx.GIS.MapQuery run over the records of their moniker.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.GIS
{
    /// <summary>Kind of saved map query.</summary>
    public enum QueryType { RecordQuery, AssetQuery }

    /// <summary>The access item a saved query needs (1: everyone).</summary>
    [Serializable]
    public class MapQueryAccessItem
    {
        public int AccessId { get; set; }
    }

    /// <summary>The ad hoc report that shows a saved query's details (key 0 or 1: none).</summary>
    [Serializable]
    public class MapQueryReport
    {
        public int ReportKey { get; set; }
    }

    /// <summary>A saved map query.</summary>
    public interface IMapQuery : IComponent
    {
        int MapQueryKey { get; set; }
        string Name { get; }
        string Description { get; }
        bool AllowsDateFiltering { get; }
        QueryType QueryType { get; }
        string MapSymbol { get; }
        MapQueryAccessItem AccessItem { get; }
        MapQueryReport AdHocReport { get; }

        /// <summary>Adds the matching records to p_lstResults.</summary>
        Result Execute(ref List<IComponent> p_lstResults);

        /// <summary>Adds the matching records whose date field lies in [start, end]; an unset bound is open.</summary>
        Result Execute(DateTime p_dtStart, DateTime p_dtEnd, ref List<IComponent> p_lstResults);
    }

    /// <summary>
    /// A saved map query: a record of Welririx.GIS.MapQuery (MapQueryKey, Name, Description,
    /// Moniker, Where, DateField, MapSymbol, AccessId, ReportKey, QueryType, ShowOnLoad). Execute
    /// loads the records of Moniker and keeps those whose properties satisfy Where
    /// ("field op value" joined with AND / OR) and whose DateField lies in the range.
    /// </summary>
    public class MapQueryComponent : Component, IMapQuery
    {
        public const string MapQueryMoniker = "Welririx.GIS.MapQuery";

        public MapQueryComponent() : base(MapQueryMoniker) { }

        public MapQueryComponent(string p_strMoniker) : base(p_strMoniker) { }

        #region Properties

        public int MapQueryKey
        {
            get { return Converter.CastToInt(PrimaryKey); }
            set { PrimaryKey = value; }
        }

        public string Name { get { return GetProperty<string>("Name") ?? ""; } }
        public string Description { get { return GetProperty<string>("Description") ?? ""; } }
        public string MapSymbol { get { return GetProperty<string>("MapSymbol") ?? ""; } }

        /// <summary>True when the query names a date field.</summary>
        public bool AllowsDateFiltering { get { return !string.IsNullOrWhiteSpace(GetProperty<string>("DateField")); } }

        public QueryType QueryType
        {
            get { return GetProperty<string>("QueryType") == "AssetQuery" ? QueryType.AssetQuery : QueryType.RecordQuery; }
        }

        public MapQueryAccessItem AccessItem { get { return new MapQueryAccessItem { AccessId = GetProperty<int>("AccessId") }; } }
        public MapQueryReport AdHocReport { get { return new MapQueryReport { ReportKey = GetProperty<int>("ReportKey") }; } }

        #endregion

        #region Execute

        public Result Execute(ref List<IComponent> p_lstResults)
        {
            return Execute(NullDefault.DateTimeDefault, NullDefault.DateTimeDefault, ref p_lstResults);
        }

        /// <summary>
        /// Runs the query as its user. More than MaximumUnPagedLookups - 1 matches stop it with
        /// code E00020030_MAX_ROWS2DISPLAY (the matches so far are kept).
        /// </summary>
        public Result Execute(DateTime p_dtStart, DateTime p_dtEnd, ref List<IComponent> p_lstResults)
        {
            if (!IsLoaded) return Result.Error("Map query " + MapQueryKey + " is not loaded");
            MapFilter l_oFilter;
            Result l_oResult = MapFilter.Parse(GetProperty<string>("Where"), out l_oFilter);
            if (l_oResult.HasFailed) return l_oResult;
            if (p_lstResults == null) p_lstResults = new List<IComponent>();

            string l_strMoniker = GetProperty<string>("Moniker");
            string l_strDateField = GetProperty<string>("DateField") ?? "";
            // An end date without a time takes in the whole day.
            DateTime l_dtEnd = p_dtEnd != NullDefault.DateTimeDefault && p_dtEnd.TimeOfDay == TimeSpan.Zero ? p_dtEnd.AddDays(1).AddTicks(-1) : p_dtEnd;
            int l_iMax = ServerApplication.SysConfig.MaximumUnPagedLookups - 1;
            IAccessUser l_oUser = User ?? Welririx.Authentication.SecurityService.UserSecurityService.CurrentUser;
            string l_strKeyColumn = ServerApplication.NewComponent(l_strMoniker, l_oUser).GetTheSchemaTable().PrimaryKeyColl[0];
            DataTable l_dtRecords = l_oUser.UsersDefaultProvider.Search(l_strMoniker, null, null, null, false);
            int l_iFound = 0;
            foreach (DataRow l_oRow in l_dtRecords.Rows)
            {
                IComponent l_oRecord = ServerApplication.NewComponent(l_strMoniker, l_oUser);
                l_oRecord.PrimaryKey = l_oRow[l_strKeyColumn];
                if (!l_oRecord.LoadByKey().IsSuccess || !l_oRecord.IsLoaded) continue;
                if (!l_oFilter.Matches(l_oRecord.GetProperty)) continue;
                if (l_strDateField.Length > 0 && !InRange(l_oRecord.GetProperty(l_strDateField), p_dtStart, l_dtEnd)) continue;
                if (++l_iFound > l_iMax)
                {
                    return l_oResult + new Result((long)MessageId.E00020030_MAX_ROWS2DISPLAY, ResultSeverity.Information, "More than " + l_iMax + " records match " + Name);
                }
                p_lstResults.Add(l_oRecord);
            }
            return l_oResult;
        }

        /// <summary>True when the value is a date within the bounds; unset bounds are open.</summary>
        private static bool InRange(object p_oValue, DateTime p_dtStart, DateTime p_dtEnd)
        {
            if (p_dtStart == NullDefault.DateTimeDefault && p_dtEnd == NullDefault.DateTimeDefault) return true;
            DateTime l_dtValue;
            if (p_oValue is DateTime) l_dtValue = (DateTime)p_oValue;
            else if (!DateTime.TryParse(Converter.CastToString(p_oValue), CultureInfo.InvariantCulture, DateTimeStyles.None, out l_dtValue)) return false;
            return (p_dtStart == NullDefault.DateTimeDefault || l_dtValue >= p_dtStart) && (p_dtEnd == NullDefault.DateTimeDefault || l_dtValue <= p_dtEnd);
        }

        #endregion
    }
}
