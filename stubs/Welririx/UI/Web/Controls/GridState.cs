// Stand-in for the Welririx platform: the value of a Grid control (its columns, rows and selection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    /// <summary>A grid column: its ID, the bound property path and the record moniker it comes from.</summary>
    [Serializable]
    public class GridColumn : System.Web.UI.Control
    {
        public GridColumn() { }
        public GridColumn(string id, string bind) { ID = id; Bind = bind; }
        public string Bind { get; set; }
        public string Moniker { get; set; }
        public string Text { get; set; }
        public bool HideAlways { get; set; }
    }

    /// <summary>
    /// Rows of a grid and which of them are selected. The data stays the same DataTable object
    /// that was added, so extended properties travel with it.
    /// </summary>
    [Serializable]
    public class GridState
    {
        private readonly List<GridColumn> m_oColumns = new List<GridColumn>();
        private DataTable m_oTable = new DataTable();
        private readonly List<int> m_oSelected = new List<int>();

        public string PrimaryColumn { get; set; }
        public List<GridColumn> Columns { get { return m_oColumns; } }
        public DataView Data { get { return m_oTable.DefaultView; } }
        public List<int> SelectedIndexes { get { return m_oSelected; } }

        /// <summary>The key (primary column value) of the first selected row, or null.</summary>
        public object SelectedKey
        {
            get { return SelectedRows.Count > 0 && PrimaryColumn != null ? SelectedRows[0].Cells[PrimaryColumn].Value : null; }
        }

        public GridRowCollection SelectedRows
        {
            get { return new GridRowCollection(m_oSelected.Where(i => i >= 0 && i < m_oTable.Rows.Count).Select(i => new GridRow(this, m_oTable.Rows[i]))); }
        }

        public GridRowCollection Rows
        {
            get { return new GridRowCollection(m_oTable.Rows.Cast<DataRow>().Select(r => new GridRow(this, r))); }
        }

        public void AddColumn(GridColumn column) { m_oColumns.Add(column); }
        public void ClearColumns() { m_oColumns.Clear(); }
        public void Refresh(bool clearSelection) { if (clearSelection) m_oSelected.Clear(); }

        public Result ClearData() { m_oTable = new DataTable(); m_oSelected.Clear(); return Result.Success; }

        public Result AddData(DataTable table) { return AddData(table, true); }

        /// <summary>Replaces (or, when <paramref name="clear"/> is false, appends to) the rows.</summary>
        public Result AddData(DataTable table, bool clear)
        {
            if (clear || m_oTable.Columns.Count == 0) { m_oTable = table; m_oSelected.Clear(); }
            else m_oTable.Merge(table);
            foreach (DataColumn c in m_oTable.Columns)
                if (!m_oColumns.Any(x => x.ID == c.ColumnName || x.Bind == c.ColumnName))
                    m_oColumns.Add(new GridColumn(c.ColumnName, c.ColumnName) { Moniker = c.ExtendedProperties["Moniker"] as string });
            return Result.Success;
        }

        public GridColumn GetColumn(string idOrBind)
        {
            return m_oColumns.FirstOrDefault(c => c.ID == idOrBind) ?? m_oColumns.FirstOrDefault(c => c.Bind == idOrBind)
                ?? new GridColumn(idOrBind, idOrBind);
        }

        [Serializable]
        public class GridCell
        {
            public GridCell(GridColumn column, object value) { Column = column; Value = value; }
            public GridColumn Column { get; private set; }
            public object Value { get; private set; }
        }

        [Serializable]
        public class GridRow
        {
            private readonly GridState m_oState;
            private readonly DataRow m_oRow;
            internal GridRow(GridState state, DataRow row) { m_oState = state; m_oRow = row; }

            public CellCollection Cells { get { return new CellCollection(m_oState, m_oRow); } }
        }

        public class CellCollection : IEnumerable
        {
            private readonly GridState m_oState;
            private readonly DataRow m_oRow;
            internal CellCollection(GridState state, DataRow row) { m_oState = state; m_oRow = row; }

            public GridCell this[string id]
            {
                get
                {
                    GridColumn col = m_oState.GetColumn(id);
                    string name = m_oRow.Table.Columns.Contains(col.ID) ? col.ID : col.Bind;
                    return new GridCell(col, name != null && m_oRow.Table.Columns.Contains(name) ? m_oRow[name] : null);
                }
            }

            public IEnumerator GetEnumerator()
            {
                return m_oRow.Table.Columns.Cast<DataColumn>().Select(c => this[c.ColumnName]).GetEnumerator();
            }
        }

        public class GridRowCollection : IEnumerable
        {
            private readonly List<GridRow> m_oRows;
            internal GridRowCollection(IEnumerable<GridRow> rows) { m_oRows = rows.ToList(); }
            public int Count { get { return m_oRows.Count; } }
            public GridRow this[int i] { get { return m_oRows[i]; } }
            public IEnumerator GetEnumerator() { return m_oRows.GetEnumerator(); }
        }
    }
}
