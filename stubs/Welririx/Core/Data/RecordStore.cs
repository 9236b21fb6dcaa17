// Stand-in for the Welririx platform: the record store (schemas and rows read from Data/records.xml).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Welririx.Core.Data
{
    /// <summary>A column of a record schema: physical name, CommonID (plus aliases) and type.</summary>
    public class SchemaColumn
    {
        public string Name { get; internal set; }
        public string CommonID { get { return Ids[0]; } }
        public Type DataType { get; internal set; }
        internal string[] Ids;
        internal bool Is(string name) { return Ids.Contains(name, StringComparer.OrdinalIgnoreCase) || string.Equals(Name, name, StringComparison.OrdinalIgnoreCase); }
    }

    /// <summary>Columns of a schema table, found by physical name or CommonID.</summary>
    public class SchemaColumnCollection : List<SchemaColumn>
    {
        public SchemaColumn GetByName(string name) { return Find(c => c.Is(name)); }
    }

    /// <summary>What <c>IComponent.GetTheSchemaTable()</c> returns.</summary>
    public class SchemaTable
    {
        public SchemaColumnCollection Columns { get; internal set; }
        /// <summary>Physical names of the primary key columns.</summary>
        public List<string> PrimaryKeyColl { get; internal set; }
    }

    /// <summary>A named link from a row to others: its column Local equals their column Target.</summary>
    internal class Relation
    {
        internal string Name, To, Local, Target;
        internal bool Many;
    }

    /// <summary>The schema of a record moniker; a derived schema reads its base's rows where FilterCol = FilterVal.</summary>
    internal class Schema
    {
        internal string Moniker, Family, CompName, Table, Key, Id, ClassName, FilterCol, FilterVal;
        internal string[] Aliases;
        internal Schema Base;
        internal List<SchemaColumn> OwnColumns = new List<SchemaColumn>();
        internal List<Relation> OwnRelations = new List<Relation>();
        internal List<Dictionary<string, object>> RootRows = new List<Dictionary<string, object>>();

        internal IEnumerable<SchemaColumn> Columns { get { return Base == null ? OwnColumns : Base.Columns.Concat(OwnColumns); } }
        internal IEnumerable<Relation> Relations { get { return Base == null ? OwnRelations : OwnRelations.Concat(Base.Relations); } }
        internal IEnumerable<Dictionary<string, object>> Rows
        {
            get { return Base == null ? RootRows : Base.Rows.Where(r => RecordStore.Same(r.Get(FilterCol), FilterVal)); }
        }

        internal SchemaColumn Column(string name) { return Columns.FirstOrDefault(c => c.Is(name)); }
        internal Relation Relation(string name) { return Relations.FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)); }
        internal bool IsMember(string name) { return Column(name) != null || Relation(name) != null; }

        /// <summary>True for the component name, its aliases and its base schemas' names.</summary>
        internal bool IsNamed(string name)
        {
            return string.Equals(CompName, name, StringComparison.OrdinalIgnoreCase) || Aliases.Contains(name, StringComparer.OrdinalIgnoreCase) || (Base != null && Base.IsNamed(name));
        }

        internal SchemaTable ToSchemaTable()
        {
            var cols = new SchemaColumnCollection();
            cols.AddRange(Columns);
            return new SchemaTable { Columns = cols, PrimaryKeyColl = new List<string> { Column(Key).Name } };
        }
    }

    internal static class RowExtensions
    {
        internal static object Get(this IDictionary<string, object> row, string key)
        {
            object v; return key != null && row != null && row.TryGetValue(key, out v) ? v : null;
        }
    }

    /// <summary>
    /// The records, loaded once from Data/records.xml (its header describes the format) and then
    /// kept, and changed, in memory for the life of the application. Rows are keyed by CommonID.
    /// </summary>
    internal static class RecordStore
    {
        internal static readonly object Sync = new object();
        private static Dictionary<string, Schema> s_oSchemas;

        private static Dictionary<string, Schema> Schemas
        {
            get { lock (Sync) return s_oSchemas ?? (s_oSchemas = Load(XDocument.Load(Welririx.ServerApplication.DataFile("records.xml")))); }
        }

        internal static void Reset() { lock (Sync) s_oSchemas = null; }
        internal static IEnumerable<Schema> All { get { return Schemas.Values; } }
        internal static Schema Get(string moniker) { Schema s; return moniker != null && Schemas.TryGetValue(moniker, out s) ? s : null; }

        /// <summary>The schema of a family and component name ("CRM", "ServiceRequest"), else any of that name.</summary>
        internal static Schema Find(string family, string comp)
        {
            return Get("Welririx." + family + "." + comp) ?? All.FirstOrDefault(s => s.IsNamed(comp) && s.Family == family) ?? All.FirstOrDefault(s => s.IsNamed(comp));
        }

        private static Dictionary<string, Schema> Load(XDocument doc)
        {
            var map = new Dictionary<string, Schema>(StringComparer.OrdinalIgnoreCase);
            foreach (XElement e in doc.Root.Elements("SCHEMA"))
            {
                Func<string, string> a = n => (string)e.Attribute(n);
                string m = a("M");
                Schema b = a("BASE") == null ? null : map[a("BASE")];
                var s = new Schema
                {
                    Moniker = m, Base = b, CompName = m.Substring(m.LastIndexOf('.') + 1), Family = m.Substring(9, Math.Max(0, m.LastIndexOf('.') - 9)),
                    Key = a("KEY") ?? b.Key, ClassName = a("CLASS") ?? (b == null ? null : b.ClassName),
                    Aliases = (a("ALIAS") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                };
                s.Table = a("TABLE") ?? (b != null ? b.Table : s.CompName.ToUpperInvariant());
                s.Id = a("ID") ?? (b != null ? b.Id : s.Key);
                if (a("WHERE") != null) { s.FilterCol = a("WHERE").Split('=')[0]; s.FilterVal = a("WHERE").Split('=')[1]; }
                foreach (string c in (a("COLS") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] idsAndType = c.Split(':'), idsAndName = idsAndType[0].Split('=');
                    string type = idsAndType.Length > 1 ? idsAndType[1] : "";
                    s.OwnColumns.Add(new SchemaColumn
                    {
                        Ids = idsAndName[0].Split('/'), Name = idsAndName.Length > 1 ? idsAndName[1] : idsAndName[0].Split('/')[0].ToUpperInvariant(),
                        DataType = type == "int" ? typeof(int) : type == "double" ? typeof(double) : type == "bool" ? typeof(bool) : type == "date" ? typeof(DateTime) : typeof(string)
                    });
                }
                foreach (XElement r in e.Elements("REL"))
                    s.OwnRelations.Add(new Relation { Name = (string)r.Attribute("N"), To = (string)r.Attribute("TO"), Local = (string)r.Attribute("L"), Target = (string)r.Attribute("T"), Many = (string)r.Attribute("MANY") == "Y" });
                map[m] = s;
                SchemaColumn[] cols = s.Columns.ToArray();
                foreach (string line in string.Concat(e.Nodes().OfType<XText>().Select(t => t.Value)).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
                {
                    var row = NewRow(s);
                    string[] v = line.Split('|');
                    for (int i = 0; i < v.Length; i++) if (v[i].Length > 0) row[cols[i].CommonID] = Parse(v[i], cols[i].DataType);
                    Origin(s).RootRows.Add(row);
                }
            }
            return map;
        }

        private static Schema Origin(Schema s) { return s.Base == null ? s : Origin(s.Base); }

        /// <summary>An empty row of the schema, with the WHERE columns of a derived schema set.</summary>
        internal static Dictionary<string, object> NewRow(Schema s)
        {
            var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (Schema b = s; b != null; b = b.Base) if (b.FilterCol != null) row[b.FilterCol] = Parse(b.FilterVal, b.Column(b.FilterCol).DataType);
            return row;
        }

        /// <summary>A value in a column's type; dates may be "T", "T+n", "T-n" (days from today).</summary>
        internal static object Parse(object v, Type t)
        {
            if (v == null || v is DBNull || (v is string && ((string)v).Trim().Length == 0)) return null;
            if (t == null || t.IsInstanceOfType(v) || !(v is IConvertible)) return v;
            string s = Text(v).Trim();
            if (t == typeof(int)) return Converter.CastToInt(v);
            if (t == typeof(double)) return Converter.CastToDouble(v);
            if (t == typeof(bool)) return new[] { "y", "yes", "true", "1", "on" }.Contains(s.ToLowerInvariant());
            if (t != typeof(DateTime)) return s;
            if (s[0] == 'T' && (s.Length == 1 || s[1] == '+' || s[1] == '-')) return DateTime.Today.AddDays(s.Length == 1 ? 0 : int.Parse(s.Substring(1)));
            DateTime d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) || DateTime.TryParse(s, out d) ? (object)d : s;
        }

        /// <summary>Value equality across types (1 equals "1"); null equals nothing.</summary>
        internal static bool Same(object a, object b) { return a != null && b != null && string.Equals(Text(a), Text(b), StringComparison.OrdinalIgnoreCase); }

        internal static string Text(object v)
        {
            if (v is DateTime) { var d = (DateTime)v; return d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "s"); }
            return v is Enum ? v.ToString() : Convert.ToString(v, CultureInfo.InvariantCulture) ?? "";
        }

        /// <summary>The rows a relation leads to from a row.</summary>
        internal static IEnumerable<Dictionary<string, object>> Follow(Schema s, IDictionary<string, object> row, Relation r)
        {
            Schema to = Get(r.To);
            object local = row.Get(r.Local ?? s.Key);
            return to == null || local == null ? Enumerable.Empty<Dictionary<string, object>>() : to.Rows.Where(x => Same(x.Get(r.Target ?? to.Key), local));
        }

        /// <summary>
        /// A qualified CommonID ("ServiceRequest.Address.Street") as a path from schema t: a leading
        /// name of t is dropped; a leading name of another record is reached through t's relations
        /// (one or two steps), as the platform joins it. Null when there is no such path.
        /// </summary>
        internal static string[] Root(Schema t, string qualified)
        {
            string[] p = (qualified ?? "").Split('.');
            if (p.Length > 1 && t.IsNamed(p[0]) && t.IsMember(p[1])) return p.Skip(1).ToArray();
            if (t.IsMember(p[0])) return p;
            var steps = t.Relations.Select(r => new { Path = new[] { r.Name }, To = Get(r.To) }).Where(x => x.To != null).ToList();
            steps.AddRange(steps.Where(x => x.To != t).SelectMany(x => x.To.Relations.Select(r => new { Path = new[] { x.Path[0], r.Name }, To = Get(r.To) })).Where(x => x.To != null && x.To != t).ToList());
            var hit = steps.FirstOrDefault(x => x.To.IsNamed(p[0]));
            return hit == null ? null : hit.Path.Concat(p.Skip(1)).ToArray();
        }

        /// <summary>All values a path reaches from a row (several through one-to-many relations).</summary>
        internal static IEnumerable<object> Values(Schema s, IDictionary<string, object> row, string[] p, int i)
        {
            Relation r = s.Relation(p[i]);
            SchemaColumn c = s.Column(p[i]);
            if (i == p.Length - 1 && c != null) return new[] { row.Get(c.CommonID) };
            if (r == null) return new object[0];
            Schema to = Get(r.To);
            var rows = Follow(s, row, r);
            return i == p.Length - 1 ? rows.Select(x => x.Get(to.Key)) : rows.SelectMany(x => Values(to, x, p, i + 1));
        }

        /// <summary>Adds a row (the next key when it has none) and returns its key.</summary>
        internal static object Insert(Schema s, IDictionary<string, object> values)
        {
            lock (Sync)
            {
                var row = NewRow(s);
                foreach (var kv in values.Where(kv => kv.Value != null)) row[kv.Key] = kv.Value;
                Schema root = Origin(s);
                if (row.Get(s.Key) == null) row[s.Key] = root.RootRows.Select(x => Converter.CastToInt(x.Get(s.Key))).DefaultIfEmpty(0).Max() + 1;
                root.RootRows.Add(row);
                return row[s.Key];
            }
        }

        internal static Dictionary<string, object> ByKey(Schema s, object key) { return key == null ? null : s.Rows.FirstOrDefault(r => Same(r.Get(s.Key), key)); }
    }

    /// <summary>
    /// The user's data source (<c>IAccessUser.UsersDefaultProvider</c>): runs searches over the
    /// records. Stand-in views (lookup popups) may call <see cref="Search"/> directly.
    /// </summary>
    public class DataProvider
    {
        private static readonly DataProvider s_oDefault = new DataProvider();
        public static DataProvider Default { get { return s_oDefault; } }

        /// <summary>Reads Data/records.xml again, dropping the changes made since.</summary>
        public static void Reload() { RecordStore.Reset(); }

        /// <summary>True when records of the moniker are defined.</summary>
        public bool HasRecords(string moniker) { return RecordStore.Get(moniker) != null; }

        /// <summary>
        /// Rows of <paramref name="moniker"/> matching <paramref name="where"/>, plus the rows
        /// matching <paramref name="union"/> when it has operatives. Columns: the select paths
        /// (qualified CommonIDs) or all, and always the key; named by the path when
        /// <paramref name="qualifiedNames"/>, else a direct column by its physical name. Columns
        /// carry ExtendedProperties["Moniker"]. A path that leads nowhere has no values.
        /// </summary>
        public DataTable Search(string moniker, DBOperativeCollection where, DBOperativeCollection union, IList<string> selects, bool qualifiedNames)
        {
            Schema s = RecordStore.Get(moniker);
            if (s == null) throw new ArgumentException("No records are defined for " + moniker);
            List<Dictionary<string, object>> rows;
            lock (RecordStore.Sync)
            {
                rows = s.Rows.Where(r => where == null || where.Matches(s, r)).ToList();
                if (union != null && union.Count > 0) rows = rows.Union(s.Rows.Where(r => union.Matches(s, r))).ToList();
            }
            var paths = (selects != null && selects.Count > 0 ? selects : s.Columns.Select(c => s.CompName + "." + c.CommonID)).ToList();
            if (!paths.Any(p => IsKey(s, p))) paths.Insert(0, s.CompName + "." + s.Key);

            var table = new DataTable(s.Table);
            table.ExtendedProperties["Moniker"] = moniker;
            var resolved = new List<string[]>();
            foreach (string p in paths)
            {
                string[] path = RecordStore.Root(s, p);
                SchemaColumn col = path != null && path.Length == 1 ? s.Column(path[0]) : null;
                string name = qualifiedNames || col == null ? p : col.Name;
                if (table.Columns.Contains(name)) continue;
                table.Columns.Add(name, col != null ? col.DataType : typeof(object)).ExtendedProperties["Moniker"] = moniker;
                resolved.Add(path);
            }
            foreach (var row in rows)
                table.Rows.Add(resolved.Select(p =>
                {
                    var vs = p == null ? new List<object>() : RecordStore.Values(s, row, p, 0).Where(v => v != null).Distinct().ToList();
                    return vs.Count == 0 ? DBNull.Value : vs.Count == 1 ? vs[0] : string.Join(", ", vs.Select(RecordStore.Text));
                }).ToArray());
            return table;
        }

        internal static bool IsKey(Schema s, string path)
        {
            string[] p = RecordStore.Root(s, path);
            return p != null && p.Length == 1 && s.Column(p[0]) == s.Column(s.Key);
        }
    }
}

namespace Welririx.Core.Data.Paging
{
    /// <summary>A search result set; Tables[0] holds the rows found.</summary>
    public class DataSetPager : System.Data.DataSet { }
}
