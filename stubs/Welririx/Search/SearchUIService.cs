// Stand-in for the Welririx platform: the search service (conditions from bound controls, searches into a result set or the results grid).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Xml.Linq;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Search.Service
{
    /// <summary>What a search is asked to do.</summary>
    public class RequestContext
    {
        /// <summary>Columns to return; none: the results grid's binds, else all columns.</summary>
        public DBOperativeCollection SelectOperatives { get; set; }
        public DBOperativeCollection InitialWhereOperatives { get; set; }
        /// <summary>Conditions of a second query whose records are added.</summary>
        public DBOperativeCollection UnionWhereOperatives { get; set; }
        /// <summary>True: only the initial operatives, not the bound controls' conditions.</summary>
        public bool Substitute { get; set; }
        public VisualContext VisualContext { get; set; }
        public DataProvider Provider { get; set; }
        /// <summary>True: the rows go into the results grid (a GridState in the control values).</summary>
        public bool SetResultingGridData { get; set; }
        /// <summary>Distinct records (the stand-in always returns each record once).</summary>
        public bool UseDynamicDistinct { get; set; }
    }

    /// <summary>What a search gives back.</summary>
    public class SearchResults
    {
        public DataSetPager Results { get; set; }
        public DBOperativeCollection WhereOperatives { get; set; }
        /// <summary>The results grid's state, when the rows went into the grid.</summary>
        public GridState GridData { get; set; }
    }

    /// <summary>
    /// Builds conditions from bound controls and runs searches. VisualContext.Data lists the bound
    /// controls: &lt;DATA&gt;&lt;CONTROL ID=".." BIND="Comp.Column" [FAMILY=".."] [OP="ComparisonOperator"]/&gt;&lt;/DATA&gt;;
    /// a control value's key names a CONTROL by its ID or a decorated form of it.
    /// </summary>
    public static class SearchUIService
    {
        /// <summary>A new collection: the initial operatives, then one condition per bound control with a value.</summary>
        public static SearchResults CreateSearchOperatives(RequestContext context)
        {
            var where = new DBOperativeCollection();
            foreach (IDOperative op in (context.InitialWhereOperatives ?? new DBOperativeCollection()).Concat(ControlOperatives(context.VisualContext))) where.Add(op);
            return new SearchResults { WhereOperatives = where, Results = new DataSetPager() };
        }

        /// <summary>
        /// Searches the record the request is about: the select operatives' record, else a results
        /// grid column's Moniker, else the record its binds or the conditions start with. Unless
        /// Substitute, the bound controls' conditions apply (to the union too). With
        /// SetResultingGridData the rows go into the GridState at the first control value key
        /// containing "gridSearchResults" (its key column hidden, PrimaryColumn and Monikers set).
        /// </summary>
        public static SearchResults PerformSearch(RequestContext context)
        {
            VisualContext vc = context.VisualContext;
            string gridKey = !context.SetResultingGridData || vc == null ? null : vc.ControlValues.Keys.Cast<object>().Select(Convert.ToString)
                .Where(k => k.Contains("gridSearchResults")).OrderBy(k => k.Length).ThenBy(k => k, StringComparer.Ordinal).FirstOrDefault() ?? "gridSearchResults";
            GridState grid = gridKey == null ? null : vc.ControlValues[gridKey] as GridState ?? new GridState();

            var controls = context.Substitute ? new List<IDOperative>() : ControlOperatives(vc).ToList();
            var where = new DBOperativeCollection();
            var union = new DBOperativeCollection();
            foreach (IDOperative op in (context.InitialWhereOperatives ?? where).Concat(controls).ToList()) where.Add(op);
            if (context.UnionWhereOperatives != null && context.UnionWhereOperatives.Count > 0)
                foreach (IDOperative op in context.UnionWhereOperatives.Concat(controls)) union.Add(op);

            var selects = (context.SelectOperatives ?? new DBOperativeCollection()).OfType<IDOperativeByCommonID>().ToList();
            List<string> paths = selects.Count > 0 ? selects.Select(o => o.QualifiedCommonID).ToList()
                : grid == null ? null : grid.Columns.Where(c => c.Bind != null && c.Bind.Contains(".")).Select(c => c.Bind).ToList();
            var results = new SearchResults { Results = new DataSetPager(), WhereOperatives = where, GridData = grid };
            string comp = grid == null ? null : grid.Columns.Where(c => c.Bind != null && c.Bind.Contains(".")).Select(c => c.Bind.Split('.')[0]).FirstOrDefault();
            Func<IEnumerable<IDOperativeByCommonID>, Schema> root = ops => ops.Select(o => RecordStore.Find(o.ProductFamily, o.QualifiedCommonID.Split('.')[0])).FirstOrDefault(x => x != null);
            Schema target = root(selects) ?? RecordStore.Get(grid == null ? null : grid.Columns.Select(c => c.Moniker).FirstOrDefault(m => RecordStore.Get(m) != null))
                ?? root(where.Flatten().OfType<IDOperativeByCommonID>().Where(o => comp == null || o.QualifiedCommonID.StartsWith(comp + ".")))
                ?? (comp == null ? null : RecordStore.Find(null, comp));
            if (target == null) return results;

            System.Data.DataTable table = (context.Provider ?? DataProvider.Default).Search(target.Moniker, where, union, paths, grid != null);
            results.Results.Tables.Add(table);
            if (grid == null) return results;
            var before = new HashSet<GridColumn>(grid.Columns);
            grid.AddData(table);
            string key = table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName).First(n => DataProvider.IsKey(target, n));
            if (string.IsNullOrEmpty(grid.PrimaryColumn)) grid.PrimaryColumn = key;
            foreach (GridColumn c in grid.Columns)
            {
                c.Moniker = c.Moniker ?? target.Moniker;
                c.HideAlways |= !before.Contains(c) && c.ID == key;
            }
            vc.ControlValues[gridKey] = grid;
            return results;
        }

        /// <summary>The condition of one bound control for a value (null when the key names no bound control).</summary>
        public static IDOperative AddSingleWhereOperative(XElement data, string controlKey, string value)
        {
            XElement c = Match(Bound(data), controlKey);
            return c == null ? null : Operatives(c, value).FirstOrDefault();
        }

        /// <summary>Prepares a criteria view for searching (nothing to set without initial conditions).</summary>
        public static void InitializeControlsForSearching(Control root) { InitializeControlsForSearching(root, null); }

        /// <summary>Prepares a criteria view: a bound control shows the initial condition on its bind.</summary>
        public static void InitializeControlsForSearching(Control root, DBOperativeCollection initialValues)
        {
            if (root == null || initialValues == null) return;
            var ops = initialValues.Flatten().OfType<IDOperativeByCommonID>().Where(o => o.Value != null).ToList();
            foreach (Control c in ControlFinder.All(root).Where(c => c is ISearchableControl && c is IValueControl && !(c is SearchRange)))
            {
                IDOperativeByCommonID op = ops.FirstOrDefault(o => string.Equals(o.QualifiedCommonID, ((ISearchableControl)c).Bind, StringComparison.OrdinalIgnoreCase));
                if (op != null) ((IValueControl)c).Value = op.Value;
            }
        }

        /// <summary>Prepares a results view for a new search: its grids are emptied.</summary>
        public static void FormatControlsForSearching(Control root)
        {
            if (root != null) foreach (Grid g in ControlFinder.All(root).OfType<Grid>()) g.State.ClearData();
        }

        private static List<XElement> Bound(XElement data)
        {
            return data == null ? new List<XElement>() : data.Elements("CONTROL").Where(e => !string.IsNullOrEmpty((string)e.Attribute("BIND"))).ToList();
        }

        /// <summary>The CONTROL with the key as ID, or whose ID is a decorated form of the key (or the reverse); the longest ID wins.</summary>
        private static XElement Match(List<XElement> controls, string key)
        {
            return controls.Where(e =>
            {
                string id = (string)e.Attribute("ID") ?? "";
                return id == key || new[] { "_", "$", ":" }.Any(sep => key.EndsWith(sep + id) || id.EndsWith(sep + key));
            }).OrderByDescending(e => ((string)e.Attribute("ID")).Length).FirstOrDefault();
        }

        private static IEnumerable<IDOperative> ControlOperatives(VisualContext vc)
        {
            if (vc == null) return new IDOperative[0];
            List<XElement> controls = Bound(string.IsNullOrEmpty(vc.Data) ? null : XElement.Parse(vc.Data));
            var used = new HashSet<XElement>();
            return vc.ControlValues.Keys.Cast<object>().Select(Convert.ToString).OrderBy(k => k, StringComparer.Ordinal)
                .Select(k => new { C = Match(controls, k), V = vc.ControlValues[k] }).Where(x => x.C != null && used.Add(x.C))
                .SelectMany(x => Operatives(x.C, x.V)).ToList();
        }

        /// <summary>
        /// A control value's conditions: a range gives From (GE) and To (LessThanEqualTo); a ticked
        /// check box Equal true; text the CONTROL's OP, else AUTOMATIC. Empty values give none.
        /// </summary>
        private static IEnumerable<IDOperative> Operatives(XElement c, object value)
        {
            string bind = (string)c.Attribute("BIND");
            string family = (string)c.Attribute("FAMILY") ?? RecordStore.All.Where(s => s.IsNamed(bind.Split('.')[0])).Select(s => s.Family).FirstOrDefault();
            Func<ComparisonOperator, object, IDOperative> op = (o, v) => new IDOperativeByCommonID(family, bind, o, v);
            var range = value as SearchRange;
            if (range != null)
                return new[] { op(ComparisonOperator.GE, range.Items[0].Text), op(ComparisonOperator.LessThanEqualTo, range.Items[1].Text) }.Where(o => !string.IsNullOrWhiteSpace((string)o.Value));
            if (value is bool) return (bool)value ? new[] { op(ComparisonOperator.Equal, true) } : new IDOperative[0];
            string text = (value as string ?? "").Trim();
            string given = (string)c.Attribute("OP");
            return text.Length == 0 ? new IDOperative[0]
                : new[] { op(given == null ? ComparisonOperator.AUTOMATIC : (ComparisonOperator)Enum.Parse(typeof(ComparisonOperator), given), text) };
        }
    }
}
