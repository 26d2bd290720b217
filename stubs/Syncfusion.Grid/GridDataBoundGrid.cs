// Stand-in for the grid library's GridDataBoundGrid: a grid showing a DataTable, row 0 its column names and
// rows 1.. its records (column 0 is the row header); a cell reads and writes its data row, a bool column is
// a CheckBox cell; a click (or double click) on a column header sorts by that column.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>
    /// Binds a DataTable to a grid whose header clicks sort the records and whose cells read and
    /// write their data rows. In this stub, GridSortBehavior has only SingleClick and DoubleClick,
    /// while the library's enum also has None, which turns header sorting off.
    /// </summary>
    public enum GridSortBehavior { SingleClick, DoubleClick }

    public class GridDataBoundGrid : GridControlBase
    {
        public GridDataBoundGrid() : base(new GridBoundModel())
        {
            SortBehavior = GridSortBehavior.DoubleClick;
        }

        public event GridRowEventHandler RowExpanded;
        public event GridRowEventHandler RowCollapsed;
        public event GridRowRangeEventHandler RowsDeleted;

        GridBoundModel Bound
        {
            get { return (GridBoundModel)Model; }
        }

        public object DataSource
        {
            get { return Bound.Table; }
            // This stub casts the value to DataTable, so any other source throws
            // InvalidCastException, and null throws inside Bind. The library grid also binds a
            // DataView, a DataSet with DataMember, or another list, and accepts null to unbind.
            set { Bound.Bind((DataTable)value); }
        }

        public GridSortBehavior SortBehavior { get; set; }

        /// <summary>Sorts the records by the column, ascending, or descending when they are sorted by it already.</summary>
        public void SortColumn(int colIndex)
        {
            Bound.Sort(colIndex);
        }

        public void DeleteRecordsAtRowIndex(int fromRow, int toRow)
        {
            foreach (DataRow row in Enumerable.Range(fromRow, toRow - fromRow + 1).Select(Bound.RowAt).ToList())
                row.Delete();
            if (RowsDeleted != null) RowsDeleted(this, new GridRowRangeEventArgs(fromRow, toRow));
        }

        public void ExpandAtRowIndex(int rowIndex)
        {
            Bound.Expanded.Add(Bound.RowAt(rowIndex));
            if (RowExpanded != null) RowExpanded(this, new GridRowEventArgs(rowIndex));
        }

        public void CollapseAtRowIndex(int rowIndex)
        {
            Bound.Expanded.Remove(Bound.RowAt(rowIndex));
            if (RowCollapsed != null) RowCollapsed(this, new GridRowEventArgs(rowIndex));
        }

        protected override void OnCellClick(GridCellClickEventArgs e)
        {
            base.OnCellClick(e);
            if (e.RowIndex == 0 && e.ColIndex > 0 && SortBehavior == GridSortBehavior.SingleClick)
                SortColumn(e.ColIndex);
        }

        protected override void OnCellDoubleClick(GridCellClickEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex == 0 && e.ColIndex > 0 && SortBehavior == GridSortBehavior.DoubleClick)
                SortColumn(e.ColIndex);
        }
    }

    /// <summary>The cells of a bound grid, kept per record and field, so that what is set on them follows the data.</summary>
    class GridBoundModel : GridModel
    {
        readonly Dictionary<Tuple<DataRow, DataColumn>, GridStyleInfo> cells = new Dictionary<Tuple<DataRow, DataColumn>, GridStyleInfo>();
        readonly List<DataColumn> columns = new List<DataColumn>();
        DataView view;
        internal readonly HashSet<DataRow> Expanded = new HashSet<DataRow>();
        internal DataTable Table;

        internal void Bind(DataTable table)
        {
            Table = table;
            view = new DataView(table);
            columns.Clear();
            columns.AddRange(table.Columns.Cast<DataColumn>());
            view.ListChanged += delegate { OnChanged(); };
            OnChanged();
        }

        public override int RowCount
        {
            get { return view == null ? 0 : view.Count; }
        }

        public override int ColCount
        {
            get { return columns.Count; }
        }

        internal DataRow RowAt(int rowIndex)
        {
            return view[rowIndex - 1].Row;
        }

        public override GridStyleInfo this[int row, int col]
        {
            get
            {
                var key = Tuple.Create(row > 0 ? RowAt(row) : null, col > 0 ? columns[col - 1] : null);
                GridStyleInfo cell;
                if (!cells.TryGetValue(key, out cell))
                    cells[key] = cell = NewCell(key.Item1, key.Item2);
                return cell;
            }
        }

        GridStyleInfo NewCell(DataRow record, DataColumn field)
        {
            var cell = new GridStyleInfo { Model = this };
            if (record == null)
                cell.CellValue = field == null ? "" : field.ColumnName;
            else if (field != null)
            {
                cell.Load = () => record.RowState == DataRowState.Deleted ? null : record[field];
                cell.Store = value => record[field] = value as string == "" ? DBNull.Value : value;
                if (field.DataType == typeof(bool))
                {
                    cell.CellType = "CheckBox";
                    cell.TriState = field.AllowDBNull;
                    cell.CheckBoxOptions.IndetermValue = "";
                }
            }
            return cell;
        }

        internal void Sort(int colIndex)
        {
            string name = columns[colIndex - 1].ColumnName;
            view.Sort = view.Sort == "[" + name + "] ASC" ? "[" + name + "] DESC" : "[" + name + "] ASC";
        }

        internal protected override void MoveRange(bool rows, int from, int count, int target)
        {
            if (rows)
                throw new NotSupportedException("The records of a bound grid keep the order of their data.");
            Move(columns, from - 1, count, target - 1);
            ColWidths.Move(from, count, target);
            OnMoved(false, from, count, target);
        }
    }

    public class GridRowEventArgs : EventArgs
    {
        public GridRowEventArgs(int rowIndex)
        {
            RowIndex = rowIndex;
        }

        public int RowIndex { get; private set; }
    }

    public delegate void GridRowEventHandler(object sender, GridRowEventArgs e);

    public class GridRowRangeEventArgs : EventArgs
    {
        public GridRowRangeEventArgs(int from, int to)
        {
            From = from;
            To = to;
        }

        public int From { get; private set; }
        public int To { get; private set; }
    }

    public delegate void GridRowRangeEventHandler(object sender, GridRowRangeEventArgs e);
}
