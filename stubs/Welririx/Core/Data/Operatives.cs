// Stand-in for the Welririx platform: search operatives (where/select conditions), evaluated over the records.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Welririx.Core.Extensions;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace Welririx.Core.Data
{
    /// <summary>How an operative joins the one before it; None keeps each operative's own join (And).</summary>
    public enum Concatinator { None, And, AND = And, Or, OR = Or, OrNext }

    /// <summary>A condition of a search.</summary>
    [Serializable]
    public abstract class IDOperative
    {
        /// <summary>The compared value (null for groups and free-form text).</summary>
        public virtual object Value { get { return null; } }
        /// <summary>How this operative joins the one before it.</summary>
        public virtual Concatinator Concatinator { get { return Concatinator.And; } }
        internal abstract bool Matches(Schema target, IDictionary<string, object> row);
    }

    /// <summary>An ordered group of operatives (itself an operative). As in SQL, And binds tighter than Or.</summary>
    [Serializable]
    public class DBOperativeCollection : IDOperative, IEnumerable<IDOperative>
    {
        private readonly List<IDOperative> m_oItems = new List<IDOperative>();

        public int Count { get { return m_oItems.Count; } }
        public IDOperative this[int index] { get { return m_oItems[index]; } }
        public void Add(IDOperative operative) { m_oItems.Add(operative); }
        public void Clear() { m_oItems.Clear(); }

        /// <summary>
        /// Adds "x.Property op value" written over a record interface: Welririx.Billing.IAccount
        /// names family "Billing" and record "Account", the property the CommonID.
        /// </summary>
        public void Add<T>(Expression<Func<T, bool>> predicate)
        {
            var b = predicate.Body as BinaryExpression;
            Expression left = b == null ? predicate.Body : b.Left;
            while (left is UnaryExpression) left = ((UnaryExpression)left).Operand;
            var member = left as MemberExpression;
            var ops = new Dictionary<ExpressionType, ComparisonOperator> { { ExpressionType.Equal, ComparisonOperator.Equal }, { ExpressionType.NotEqual, ComparisonOperator.NotEquals },
                { ExpressionType.LessThan, ComparisonOperator.LT }, { ExpressionType.LessThanOrEqual, ComparisonOperator.LessThanEqualTo }, { ExpressionType.GreaterThanOrEqual, ComparisonOperator.GE } };
            if (member == null || (b != null && !ops.ContainsKey(b.NodeType))) throw new NotSupportedException("Only 'x.Property op value' can be added: " + predicate);
            Type t = typeof(T);
            Add(new IDOperativeByCommonID(t.Namespace.Replace("Welririx.", ""), t.Name.Substring(t.Name.StartsWith("I") ? 1 : 0) + "." + member.Member.Name,
                b == null ? ComparisonOperator.Equal : ops[b.NodeType], b == null ? true : Expression.Lambda(b.Right).Compile().DynamicInvoke()));
        }

        internal override bool Matches(Schema target, IDictionary<string, object> row)
        {
            return Evaluate(m_oItems, Concatinator.None, target, row);
        }

        /// <summary>Joins the operatives left to right; <paramref name="inner"/>, unless None, replaces each one's own join.</summary>
        internal static bool Evaluate(IEnumerable<IDOperative> ops, Concatinator inner, Schema target, IDictionary<string, object> row)
        {
            bool any = false, group = true, first = true;
            foreach (IDOperative op in ops)
            {
                bool m = op.Matches(target, row);
                Concatinator c = inner == Concatinator.None ? op.Concatinator : inner;
                if (!first && (c == Concatinator.Or || c == Concatinator.OrNext)) { any |= group; group = m; } else group &= m;
                first = false;
            }
            return any | group;
        }

        /// <summary>The operatives with those of nested groups, depth first.</summary>
        internal IEnumerable<IDOperative> Flatten()
        {
            return m_oItems.Descendants(op => op is IDOpNestCollection ? ((IDOpNestCollection)op).Collection : op as DBOperativeCollection);
        }

        public IEnumerator<IDOperative> GetEnumerator() { return m_oItems.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_oItems.GetEnumerator(); }
    }

    /// <summary>A group joined inside by <c>inner</c> and to what precedes it by <c>outer</c>.</summary>
    [Serializable]
    public class IDOpNestCollection : IDOperative
    {
        private readonly Concatinator m_eInner, m_eOuter;

        public IDOpNestCollection(DBOperativeCollection collection) : this(collection, Concatinator.None, Concatinator.And) { }
        public IDOpNestCollection(DBOperativeCollection collection, Concatinator inner, Concatinator outer)
        {
            Collection = collection ?? new DBOperativeCollection();
            m_eInner = inner;
            m_eOuter = outer;
        }

        public DBOperativeCollection Collection { get; private set; }
        public override Concatinator Concatinator { get { return m_eOuter; } }

        internal override bool Matches(Schema target, IDictionary<string, object> row)
        {
            return DBOperativeCollection.Evaluate(Collection, m_eInner, target, row);
        }
    }

    /// <summary>The product family of an operative's record.</summary>
    [Serializable]
    public class ProductFamilyAndTable { public string sProductFamily; }
}

// In the root namespace: AdvancedCriteriaIncident.ascx.cs uses these three without importing
// Welririx.Core.Data, and every module file has Welririx as an enclosing namespace.
namespace Welririx
{
    using Welririx.Core.Data;

    /// <summary>
    /// Comparisons. Aliases compare alike: EQ/EQUAL/Equal/EqualTo/Equals; GE/GreaterThanOrEquals/
    /// GreaterThanEqualTo/IsOnOrAfter; LT/LessThan/IsBefore. Equality, order and Like are
    /// case-sensitive; *CASEINS, CaseInsensitiveMatches (a Like), BeginsWith/StartsWith, Contains
    /// and AUTOMATIC are not. Like patterns use % and _. AUTOMATIC: a Like when the value holds %
    /// or *, a prefix on text columns, else equality. OneOf takes a list; IsNull no value.
    /// </summary>
    public enum ComparisonOperator
    {
        EQ, EQUAL, Equal, EqualTo, Equals, EQCASEINS, NotEquals, NECASEINS,
        GE, GreaterThanOrEquals, GreaterThanEqualTo, IsOnOrAfter, LT, LessThan, IsBefore, LessThanEqualTo,
        Like, LIKECASEINS, CaseInsensitiveMatches, BeginsWith, StartsWith, Contains, AUTOMATIC, IsNull, OneOf
    }

    /// <summary>A condition on a record path of CommonIDs ("ServiceRequest.Address.Street"); without operator, a selected column.</summary>
    [Serializable]
    public class IDOperativeByCommonID : IDOperative
    {
        private readonly object m_oValue;
        private readonly bool m_bSelect;

        public IDOperativeByCommonID(string productFamily, string qualifiedCommonId) : this(productFamily, qualifiedCommonId, ComparisonOperator.EQ, null) { m_bSelect = true; }

        public IDOperativeByCommonID(string productFamily, string qualifiedCommonId, ComparisonOperator op, object value)
        {
            ProductFamily = productFamily;
            QualifiedCommonID = qualifiedCommonId;
            Operator = op;
            m_oValue = value;
        }

        public string ProductFamily { get; private set; }
        public string QualifiedCommonID { get; private set; }
        public ComparisonOperator Operator { get; private set; }
        public override object Value { get { return m_oValue; } }

        public ProductFamilyAndTable[] ProductFamilyAndTableArray { get { return new[] { new ProductFamilyAndTable { sProductFamily = ProductFamily } }; } }

        public override string ToString() { return ProductFamily + "." + QualifiedCommonID + (m_bSelect ? "" : " " + Operator + " " + RecordStore.Text(m_oValue)); }

        internal override bool Matches(Schema target, IDictionary<string, object> row)
        {
            if (m_bSelect) return true;
            string[] path = RecordStore.Root(target, QualifiedCommonID);
            List<object> values = path == null ? new List<object>() : RecordStore.Values(target, row, path, 0).ToList();
            if (Operator == ComparisonOperator.IsNull) return values.Count == 0 || values.Any(v => RecordStore.Text(v).Length == 0);
            if (Operator == ComparisonOperator.OneOf)
            {
                var list = m_oValue is string || !(m_oValue is IEnumerable) ? new[] { m_oValue } : ((IEnumerable)m_oValue).Cast<object>();
                return values.Any(v => list.Any(x => RecordStore.Same(v, x)));
            }
            Schema s = target;
            for (int i = 0; path != null && i < path.Length - 1; i++) s = RecordStore.Get(s.Relation(path[i]).To);
            SchemaColumn col = path == null ? null : s.Column(path[path.Length - 1]);
            return values.Any(v => v != null && Test(Operator, v, m_oValue, col));
        }

        internal static bool Test(ComparisonOperator op, object v, object x, SchemaColumn col)
        {
            if (x is Enum) x = v is int ? (object)Convert.ToInt32(x) : x.ToString();
            string sv = RecordStore.Text(v), sx = RecordStore.Text(x);
            const StringComparison ci = StringComparison.OrdinalIgnoreCase;
            switch (op)
            {
                case ComparisonOperator.EQCASEINS: return string.Equals(sv, sx, ci);
                case ComparisonOperator.NECASEINS: return !string.Equals(sv, sx, ci);
                case ComparisonOperator.Like: return Like(sv, sx, RegexOptions.None);
                case ComparisonOperator.LIKECASEINS:
                case ComparisonOperator.CaseInsensitiveMatches: return Like(sv, sx, RegexOptions.IgnoreCase);
                case ComparisonOperator.BeginsWith:
                case ComparisonOperator.StartsWith: return sv.StartsWith(sx, ci);
                case ComparisonOperator.Contains: return sv.IndexOf(sx, ci) >= 0;
                case ComparisonOperator.AUTOMATIC:
                    if (sx.IndexOfAny(new[] { '%', '*' }) >= 0) return Like(sv, sx.Replace('*', '%'), RegexOptions.IgnoreCase);
                    return (col == null || col.DataType == typeof(string)) && v is string ? sv.StartsWith(sx, ci) : Compare(v, x) == 0;
                case ComparisonOperator.NotEquals: return Compare(v, x) != 0;
                case ComparisonOperator.GE:
                case ComparisonOperator.GreaterThanOrEquals:
                case ComparisonOperator.GreaterThanEqualTo:
                case ComparisonOperator.IsOnOrAfter: return Compare(v, x) >= 0;
                case ComparisonOperator.LT:
                case ComparisonOperator.LessThan:
                case ComparisonOperator.IsBefore: return Compare(v, x) < 0;
                case ComparisonOperator.LessThanEqualTo: return Compare(v, x) <= 0;
                default: return Compare(v, x) == 0;
            }
        }

        /// <summary>Compares a stored value with a given one in the stored value's type (as text otherwise).</summary>
        private static int Compare(object v, object x)
        {
            if (x == null) return 1;
            if (!(v is string))
            {
                object y = RecordStore.Parse(x, v is int ? typeof(double) : v.GetType());
                if (v is int && y is double) return ((double)(int)v).CompareTo((double)y);
                if (y != null && y.GetType() == v.GetType() && y is IComparable) return ((IComparable)v).CompareTo(y);
            }
            return string.CompareOrdinal(RecordStore.Text(v), RecordStore.Text(x));
        }

        private static bool Like(string s, string pattern, RegexOptions o)
        {
            return Regex.IsMatch(s, "^" + Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$", o | RegexOptions.Singleline);
        }
    }

    /// <summary>
    /// SQL text the module writes into a where clause (the code's are joins between tables, e.g.
    /// "INCDNT.INCKEY = INCCOMP.INCKEY"). It is kept as written; the stand-in runs no SQL, so it
    /// does not filter.
    /// </summary>
    [Serializable]
    public class IDOpFreeForm : IDOperative
    {
        public IDOpFreeForm(string sqlText) { SqlText = sqlText; }
        public string SqlText { get; private set; }
        public override string ToString() { return SqlText; }
        internal override bool Matches(Schema target, IDictionary<string, object> row) { return true; }
    }
}
