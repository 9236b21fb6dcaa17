// Stand-in for the Welririx platform: business components (records by moniker) and component lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
    /// <summary>A record of one moniker: values by CommonID, schema, relations.</summary>
    public interface IComponent
    {
        string MonikerName { get; }
        object PrimaryKey { get; set; }
        bool IsLoaded { get; }
        /// <summary>Loads by the key; success with NoDataFound when no record has it.</summary>
        Result LoadByKey();
        /// <summary>Loads by the key, else by the values set so far (the first record having them all).</summary>
        Result Load();
        SchemaTable GetTheSchemaTable();
        List<ColumnRef> KeyColumns { get; }
        List<ColumnRef> IDColumns { get; }
        object GetDataValue(string column);
        Result SetDataValue(string column, object value);
        /// <summary>
        /// A value by a dotted path of columns and relations. A relation gives a component (an empty
        /// one when none is linked) or, one-to-many, a ComponentList. A column wins over a relation
        /// of the same name, unless T is an interface.
        /// </summary>
        object GetProperty(string path);
        T GetProperty<T>(string path);
        Result SetProperty(string path, object value);
    }

    /// <summary>A key or ID column; <see cref="Column"/> is its physical name.</summary>
    public class ColumnRef
    {
        internal ColumnRef(SchemaColumn c) { Column = c.Name; CommonID = c.CommonID; }
        public string Column { get; private set; }
        public string CommonID { get; private set; }
    }

    /// <summary>A record of the record store. Given only its key, it loads itself when another value is read.</summary>
    [Serializable]
    public class Component : IComponent
    {
        private readonly string m_sMoniker;
        private readonly Dictionary<string, object> m_oValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> m_oRelated = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        [NonSerialized] private Schema m_oSchema;
        private Component m_oOwner;
        private string m_sOwnerColumn;
        private bool m_bLoaded, m_bTried;

        public Component(string moniker)
        {
            m_sMoniker = moniker;
            if (Schema == null) throw new ArgumentException("No records are defined for component " + moniker);
        }

        internal Schema Schema { get { return m_oSchema ?? (m_oSchema = RecordStore.Get(m_sMoniker)); } }
        /// <summary>The user the component was made for.</summary>
        public IAccessUser User { get; set; }
        public string MonikerName { get { return m_sMoniker; } }
        public bool IsLoaded { get { return m_bLoaded; } }
        public object PrimaryKey { get { return m_oValues.Get(Schema.Key); } set { SetDataValue(Schema.Key, value); } }
        public SchemaTable GetTheSchemaTable() { return Schema.ToSchemaTable(); }
        public List<ColumnRef> KeyColumns { get { return new List<ColumnRef> { new ColumnRef(Schema.Column(Schema.Key)) }; } }
        public List<ColumnRef> IDColumns { get { return new List<ColumnRef> { new ColumnRef(Schema.Column(Schema.Id)) }; } }

        public Result LoadByKey() { lock (RecordStore.Sync) return Fill(RecordStore.ByKey(Schema, PrimaryKey)); }

        public Result Load()
        {
            if (PrimaryKey != null) return LoadByKey();
            var given = m_oValues.Where(kv => kv.Value != null).ToList();
            lock (RecordStore.Sync) return Fill(Schema.Rows.FirstOrDefault(r => given.Count > 0 && given.All(kv => RecordStore.Same(r.Get(kv.Key), kv.Value))));
        }

        /// <summary>Loads by the ID column's value (an asset type's Description).</summary>
        public Result LoadByID()
        {
            object id = m_oValues.Get(Schema.Id);
            lock (RecordStore.Sync) return Fill(Schema.Rows.FirstOrDefault(r => RecordStore.Same(r.Get(Schema.Id), id)));
        }

        internal Result Fill(IDictionary<string, object> row)
        {
            m_bTried = true;
            m_bLoaded = row != null;
            if (row == null) return Result.NoDataFound;
            m_oValues.Clear();
            m_oRelated.Clear();
            foreach (var kv in row) m_oValues[kv.Key] = kv.Value;
            return Result.Success;
        }

        public object GetDataValue(string column)
        {
            SchemaColumn c = Schema.Column(column);
            if (c != null && c.CommonID != Schema.Key) LoadOnce();
            return c == null ? null : m_oValues.Get(c.CommonID);
        }

        private void LoadOnce() { if (!m_bLoaded && !m_bTried && PrimaryKey != null) LoadByKey(); }

        public Result SetDataValue(string column, object value)
        {
            SchemaColumn c = Schema.Column(column);
            if (c == null) return Result.Error(m_sMoniker + " has no column " + column);
            object v = m_oValues[c.CommonID] = RecordStore.Parse(value, c.DataType);
            foreach (Relation r in Schema.Relations.Where(r => c.Is(r.Local ?? Schema.Key))) m_oRelated.Remove(r.Name);
            if (c.CommonID != Schema.Key) return Result.Success;
            m_bTried = m_bLoaded = false;
            return m_oOwner == null ? Result.Success : m_oOwner.SetDataValue(m_sOwnerColumn, v);
        }

        public object GetProperty(string path) { return Get(Split(path), 0, false); }

        public T GetProperty<T>(string path)
        {
            object v = Get(Split(path), 0, typeof(T).IsInterface);
            if (v == null) return default(T);
            if (v is T) return (T)v;
            return typeof(T) == typeof(string) ? (T)(object)RecordStore.Text(v) : (T)Convert.ChangeType(v, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>Sets a column here or on a related component (a new one when none is linked: its key becomes this record's link).</summary>
        public Result SetProperty(string path, object value)
        {
            string[] p = Split(path);
            Component target = this;
            for (int i = 0; i < p.Length - 1; i++)
            {
                Relation r = target.Schema.Relation(p[i]);
                if (r == null || r.Many) return Result.Error(m_sMoniker + ": cannot set " + path);
                target = (Component)target.Related(r, true);
            }
            return target.SetDataValue(p[p.Length - 1], value);
        }

        /// <summary>The path without a leading name of this record ("Asset.ID" of an asset is "ID").</summary>
        private string[] Split(string path)
        {
            string[] p = (path ?? "").Split('.');
            return p.Length > 1 && Schema.IsNamed(p[0]) && !Schema.IsMember(p[0]) ? p.Skip(1).ToArray() : p;
        }

        private object Get(string[] p, int i, bool preferRelation)
        {
            bool last = i == p.Length - 1;
            Relation r = Schema.Relation(p[i]);
            SchemaColumn c = Schema.Column(p[i]);
            if (r == null || (last && !preferRelation && c != null)) return last && c != null ? GetDataValue(c.CommonID) : null;
            LoadOnce();
            object o = Related(r, true);
            if (last) return o;
            var list = o as IEnumerable<IComponent> ?? new[] { (IComponent)o };
            // Through a one-to-many relation with none linked, the path goes on from an empty component.
            if (!list.Any()) list = new[] { Wrap(RecordStore.Get(r.To), null) };
            return list.OfType<Component>().Select(x => x.Get(p, i + 1, preferRelation)).FirstOrDefault(x => x != null);
        }

        /// <summary>The component (one-to-many: ComponentList) a relation leads to; with <paramref name="create"/> an empty one when none is linked.</summary>
        internal object Related(Relation r, bool create)
        {
            object o;
            if (m_oRelated.TryGetValue(r.Name, out o)) return o;
            Schema to = RecordStore.Get(r.To);
            List<Dictionary<string, object>> rows;
            lock (RecordStore.Sync) rows = RecordStore.Follow(Schema, m_oValues, r).ToList();
            if (r.Many)
            {
                var list = new ComponentList();
                rows.ForEach(row => list.Add(Wrap(to, row)));
                o = list;
            }
            else if (rows.Count > 0 || create)
            {
                Component c = Wrap(to, rows.FirstOrDefault());
                if (r.Local != null && (r.Target == null || r.Target == to.Key)) { c.m_oOwner = this; c.m_sOwnerColumn = r.Local; }
                o = c;
            }
            if (o != null) m_oRelated[r.Name] = o;
            return o;
        }

        /// <summary>The related component by relation name.</summary>
        protected object Related(string relation, bool create) { Relation r = Schema.Relation(relation); return r == null ? null : Related(r, create); }

        private Component Wrap(Schema s, IDictionary<string, object> row)
        {
            Component c = Welririx.ServerApplication.NewComponent(s.Moniker, User) as Component ?? new Component(s.Moniker);
            if (row != null) c.Fill(row);
            return c;
        }

        /// <summary>Stores this component's values as a new record (with the next key when none is set).</summary>
        protected Result Insert()
        {
            PrimaryKey = RecordStore.Insert(Schema, m_oValues);
            return LoadByKey();
        }

        /// <summary>Writes values into the stored record with this key.</summary>
        protected Result UpdateRecord(object key, IDictionary<string, object> values)
        {
            lock (RecordStore.Sync)
            {
                var row = RecordStore.ByKey(Schema, key);
                if (row == null) return Result.Error(m_sMoniker + " " + key + " not found");
                foreach (var kv in values) { SchemaColumn c = Schema.Column(kv.Key); row[c.CommonID] = RecordStore.Parse(kv.Value, c.DataType); }
            }
            if (RecordStore.Same(key, PrimaryKey)) m_bLoaded = m_bTried = false;
            return Result.Success;
        }

        public override string ToString() { return m_sMoniker + " " + RecordStore.Text(PrimaryKey); }
    }

    /// <summary>
    /// Components handed over together (a map selection): <c>foreach (DictionaryEntry de in list)</c>
    /// gives key and component (Value); LINQ sees the components.
    /// </summary>
    [Serializable]
    public class ComponentList : IEnumerable<IComponent>
    {
        private readonly OrderedDictionary m_oItems = new OrderedDictionary();

        public int Count { get { return m_oItems.Count; } }
        /// <summary>Adds a component under its key (the same record again replaces it).</summary>
        public void Add(IComponent component) { Add(component.PrimaryKey ?? m_oItems.Count, component); }
        public void Add(object key, IComponent component) { m_oItems[key] = component; }
        public IDictionaryEnumerator GetEnumerator() { return m_oItems.GetEnumerator(); }
        IEnumerator<IComponent> IEnumerable<IComponent>.GetEnumerator() { return m_oItems.Values.Cast<IComponent>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_oItems.Values.GetEnumerator(); }
    }
}
