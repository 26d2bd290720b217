// Stand-in for the grid library's GridGroupingControl: bound to a DataTable, or a DataSet table with
// DataMember, it shows the table's rows in its TableControl and, under it, one table control per child
// relation showing the nested table last opened (by expanding a record, making one of its records current,
// or moving onto its row); what the user and the calls do is raised as the control's events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Grouping;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
    /// <summary>
    /// Shows a bound table, with one table control per child relation below it, and raises what
    /// users and calls do as events. This stub binds only a DataTable, or a DataSet table named by
    /// DataMember. Any other DataSource, or a DataSet without DataMember, is silently ignored, and
    /// TableControl stays unset. The library control also binds lists such as a DataView or an
    /// IList.
    /// </summary>
    public class GridGroupingControl : Control
    {
        readonly Dictionary<string, GridTable> tables = new Dictionary<string, GridTable>();
        readonly Dictionary<string, GridTableControl> controls = new Dictionary<string, GridTableControl>();
        readonly Dictionary<DataRow, Record> records = new Dictionary<DataRow, Record>();
        readonly Dictionary<Tuple<Record, string>, GridTableCellStyleInfo> cells = new Dictionary<Tuple<Record, string>, GridTableCellStyleInfo>();
        object dataSource;
        string dataMember;

        public GridGroupingControl()
        {
            Engine = new GridEngine();
        }

        public event GridTableControlCurrentCellMovedEventHandler TableControlCurrentCellMoved;
        public event GridTableControlCancelEventHandler TableControlCurrentCellStartEditing;
        public event GridTableControlCancelEventHandler TableControlCurrentCellAcceptedChanges;
        public event GridTableControlEventHandler TableControlCurrentCellEditingComplete;
        public event GridTableControlCellClickEventHandler TableControlCellClick;
        public event GridTableControlCellClickEventHandler TableControlCellDoubleClick;
        public event GridTableControlCellPushButtonClickEventHandler TableControlPushButtonClick;
        public event GridQueryAllowSortColumnEventHandler TableControlQueryAllowSortColumn;
        public event GridQueryAllowDragColumnEventHandler TableControlQueryAllowDragColumn;
        public event RecordEventHandler RecordExpanded;
        public event RecordEventHandler RecordCollapsed;
        public event RecordEventHandler RecordDeleted;
        public event GroupEventHandler GroupExpanded;
        public event SelectedRecordsChangedEventHandler SelectedRecordsChanged;
        public event DescriptorPropertyChangedEventHandler PropertyChanged;

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; Bind(); }
        }

        public string DataMember
        {
            get { return dataMember; }
            set { dataMember = value; Bind(); }
        }

        public GridEngine Engine { get; private set; }
        public GridTableDescriptor TableDescriptor { get { return (GridTableDescriptor)Engine.TableDescriptor; } }
        public GridTable Table { get { return GetTable(TableDescriptor.Name); } }
        public GridTableControl TableControl { get; private set; }
        public GridTableModel TableModel { get { return (GridTableModel)TableControl.Model; } }

        public GridTableDescriptor GetTableDescriptor(string name)
        {
            return (GridTableDescriptor)Engine.GetTableDescriptor(name);
        }

        public GridTable GetTable(string name)
        {
            return tables[name];
        }

        public GridTableControl GetTableControl(string name)
        {
            return controls[name];
        }

        void Bind()
        {
            var set = dataSource as DataSet;
            DataTable table = dataSource as DataTable ?? (set != null && dataMember != null ? set.Tables[dataMember] : null);
            if (table == null)
                return;
            Controls.Clear();
            tables.Clear();
            controls.Clear();
            records.Clear();
            cells.Clear();
            Engine.TableDescriptor = new GridTableDescriptor(this, table, null, null);
            foreach (TableDescriptor descriptor in Engine.All())
            {
                var shown = tables[descriptor.Name] = new GridTable(this, descriptor);
                var control = controls[descriptor.Name] = new GridTableControl(this, shown) { Dock = DockStyle.Bottom, Height = 110 };
                Controls.Add(control);
                descriptor.Source.RowDeleting += (sender, e) =>
                {
                    Record deleted;
                    if (RecordDeleted != null && records.TryGetValue(e.Row, out deleted))
                        RecordDeleted(this, new RecordEventArgs(deleted));
                };
                descriptor.Source.RowChanged += delegate { Refresh(); };
                descriptor.Source.RowDeleted += delegate { Refresh(); };
            }
            TableControl = controls[table.TableName];
            TableControl.Dock = DockStyle.Fill;
            TableControl.BringToFront();
            if (Table.Records.Count > 0)
                TableControl.CurrentCell.Place(1, 0);
        }

        internal Record RecordOf(DataRow row, TableDescriptor descriptor, NestedTable parent)
        {
            Record record;
            if (!records.TryGetValue(row, out record))
                records[row] = record = new Record(row, descriptor, parent);
            return record;
        }

        /// <summary>A record's cell, kept per record and column; it reads and writes the record's data row.</summary>
        internal GridTableCellStyleInfo CellOf(Record record, GridColumnDescriptor column)
        {
            var key = Tuple.Create(record, column.Name);
            GridTableCellStyleInfo cell;
            if (cells.TryGetValue(key, out cell))
                return cell;
            DataColumn field = record.Row.Table.Columns[column.Name];
            cell = cells[key] = new GridTableCellStyleInfo(column) { Model = controls[record.Descriptor.Name].Model };
            cell.Load = () => Syncfusion.Grouping.TableDescriptor.Live(record.Row) ? record.Row[field] : null;
            cell.Store = value => record.SetValue(column.Name, value);
            if (field.DataType == typeof(bool))
            {
                cell.CellType = "CheckBox";
                cell.TriState = field.AllowDBNull;
                cell.CheckBoxOptions.IndetermValue = "";
            }
            return cell;
        }

        internal new void Refresh()
        {
            foreach (GridTableControl control in controls.Values)
                control.Model.OnChanged();
        }

        /// <summary>Shows the nested table in its relation's table control, with no current cell yet.</summary>
        internal void ShowNested(NestedTable nested)
        {
            GridTable table = tables[nested.Descriptor.Name];
            if (table.Shown == nested)
                return;
            table.Shown = nested;
            controls[nested.Descriptor.Name].CurrentCell.Place(-1, -1);
            Refresh();
        }

        /// <summary>Moves the current cell of each table control above this one onto the row of the nested table it shows.</summary>
        internal void FocusParents(GridTableControl control)
        {
            NestedTable nested = control.Table.Shown;
            if (nested == null)
                return;
            GridTableControl parent = controls[nested.ParentRecord.Descriptor.Name];
            int row = parent.Table.DisplayElements.IndexOf(nested);
            if (row < 0)
                return;
            FocusParents(parent);
            parent.CurrentCell.MoveTo(row, Math.Max(0, parent.CurrentCell.ColIndex));
        }

        /// <summary>Opens the records above a nested one, then moves its table control's current cell onto it.</summary>
        internal void MakeCurrent(Record record)
        {
            if (record.Parent != null)
            {
                if (record.Parent.ParentRecord.Parent != null)
                    MakeCurrent(record.Parent.ParentRecord);
                record.Parent.ParentRecord.IsExpanded = true;
                ShowNested(record.Parent);
            }
            GridTableControl control = controls[record.Descriptor.Name];
            control.CurrentCell.MoveTo(control.Table.DisplayElements.IndexOf(record), Math.Max(0, control.CurrentCell.ColIndex));
        }

        internal void OnRecordExpandedOrCollapsed(Record record, bool expanded)
        {
            RecordEventHandler handler = expanded ? RecordExpanded : RecordCollapsed;
            if (handler != null) handler(this, new RecordEventArgs(record));
        }

        internal void OnGroupExpanded(Group group)
        {
            if (GroupExpanded != null) GroupExpanded(this, new GroupEventArgs(group));
        }

        internal void OnSelectedRecordsChanged(Table table, SelectedRecordsChangedType action, Record record)
        {
            if (SelectedRecordsChanged != null) SelectedRecordsChanged(this, new SelectedRecordsChangedEventArgs(action, table, new SelectedRecord(record)));
        }

        /// <summary>Raises PropertyChanged "TableDescriptor", its Inner "GroupedColumns", or "Relations" down to a child table's.</summary>
        internal void OnGroupedColumnsChanged(TableDescriptor descriptor, Syncfusion.Collections.ListPropertyChangedEventArgs change)
        {
            var inner = new DescriptorPropertyChangedEventArgs("GroupedColumns", change);
            for (TableDescriptor child = descriptor; child.ParentTableDescriptor != null; child = child.ParentTableDescriptor)
                inner = new DescriptorPropertyChangedEventArgs("Relations", inner, child);
            if (PropertyChanged != null) PropertyChanged(this, new DescriptorPropertyChangedEventArgs("TableDescriptor", inner));
        }

        internal void OnTableControlCurrentCellMoved(GridTableControlCurrentCellMovedEventArgs e) { if (TableControlCurrentCellMoved != null) TableControlCurrentCellMoved(this, e); }
        internal void OnTableControlCurrentCellStartEditing(GridTableControlCancelEventArgs e) { if (TableControlCurrentCellStartEditing != null) TableControlCurrentCellStartEditing(this, e); }
        internal void OnTableControlCurrentCellAcceptedChanges(GridTableControlCancelEventArgs e) { if (TableControlCurrentCellAcceptedChanges != null) TableControlCurrentCellAcceptedChanges(this, e); }
        internal void OnTableControlCurrentCellEditingComplete(GridTableControlEventArgs e) { if (TableControlCurrentCellEditingComplete != null) TableControlCurrentCellEditingComplete(this, e); }
        internal void OnTableControlPushButtonClick(GridTableControlCellPushButtonClickEventArgs e) { if (TableControlPushButtonClick != null) TableControlPushButtonClick(this, e); }
        internal void OnTableControlQueryAllowSortColumn(GridQueryAllowSortColumnEventArgs e) { if (TableControlQueryAllowSortColumn != null) TableControlQueryAllowSortColumn(this, e); }
        internal void OnTableControlQueryAllowDragColumn(GridQueryAllowDragColumnEventArgs e) { if (TableControlQueryAllowDragColumn != null) TableControlQueryAllowDragColumn(this, e); }

        internal void OnTableControlCellClick(GridTableControlCellClickEventArgs e, bool twice)
        {
            GridTableControlCellClickEventHandler handler = twice ? TableControlCellDoubleClick : TableControlCellClick;
            if (handler != null) handler(this, e);
        }
    }

    public class GridEngine
    {
        public TableDescriptor TableDescriptor { get; internal set; }

        public TableDescriptor GetTableDescriptor(string name)
        {
            return All().FirstOrDefault(descriptor => descriptor.Name == name);
        }

        internal IEnumerable<TableDescriptor> All()
        {
            var all = new List<TableDescriptor> { TableDescriptor };
            for (int i = 0; i < all.Count; i++)
                all.AddRange(all[i].Children);
            return all;
        }
    }

    public class GridTableDescriptor : TableDescriptor
    {
        internal GridTableDescriptor(GridGroupingControl owner, DataTable source, DataRelation relation, TableDescriptor parent) : base(owner, source, relation, parent)
        {
        }
    }

    public class GridColumnDescriptor
    {
        internal GridColumnDescriptor(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class GridColumnDescriptorCollection : List<GridColumnDescriptor>
    {
        readonly TableDescriptor table;

        internal GridColumnDescriptorCollection(TableDescriptor table)
        {
            this.table = table;
        }

        /// <summary>Puts the column at from before the one at to.</summary>
        public void Move(int from, int to)
        {
            GridColumnDescriptor column = this[from];
            RemoveAt(from);
            Insert(from < to ? to - 1 : to, column);
            table.Owner.Refresh();
        }
    }

    public class GridTable : Table
    {
        internal GridTable(GridGroupingControl owner, TableDescriptor descriptor) : base(owner, descriptor)
        {
        }

        /// <summary>The cell at a row of DisplayElements and a column: a record's field, a column name, or a nested table's or group's caption.</summary>
        public GridTableCellStyleInfo GetTableCellStyle(int rowIndex, int colIndex)
        {
            List<Element> shown = DisplayElements;
            GridColumnDescriptor column = colIndex >= 0 && colIndex < Descriptor.Columns.Count ? Descriptor.Columns[colIndex] : null;
            Element element = rowIndex >= 0 && rowIndex < shown.Count ? shown[rowIndex] : null;
            if (element is Record && column != null)
                return Owner.CellOf((Record)element, column);
            var cell = new GridTableCellStyleInfo(column);
            cell.CellValue = element == Descriptor.Header ? (column == null ? "" : column.Name) : element != null && colIndex == 0 ? element.ToString() : "";
            return cell;
        }
    }

    public class GridTableCellStyleInfoIdentity
    {
        internal GridTableCellStyleInfoIdentity(GridColumnDescriptor column)
        {
            Column = column;
        }

        public GridColumnDescriptor Column { get; private set; }
    }

    public class GridTableCellStyleInfo : GridStyleInfo
    {
        internal GridTableCellStyleInfo(GridColumnDescriptor column)
        {
            TableCellIdentity = new GridTableCellStyleInfoIdentity(column);
        }

        public GridTableCellStyleInfoIdentity TableCellIdentity { get; private set; }
    }

    /// <summary>The cells of a table control: row n shows DisplayElements[n], column n field n; no row header column.</summary>
    public class GridTableModel : GridModel
    {
        readonly GridTable table;

        internal GridTableModel(GridTable table)
        {
            this.table = table;
            Cols.HeaderCount = -1;
        }

        public override int RowCount { get { return table.DisplayElements.Count - 1; } }
        public override int ColCount { get { return table.Descriptor.Columns.Count - 1; } }

        public override GridStyleInfo this[int row, int col]
        {
            get { return table.GetTableCellStyle(row, col); }
        }
    }

    public class GridTableControl : GridControlBase
    {
        readonly GridGroupingControl owner;
        int downCol = -1;

        internal GridTableControl(GridGroupingControl owner, GridTable table) : base(new GridTableModel(table))
        {
            this.owner = owner;
            Table = table;
        }

        public GridTable Table { get; private set; }
        public GridTableDescriptor TableDescriptor { get { return (GridTableDescriptor)Table.Descriptor; } }

        public GridTableCellStyleInfo GetTableViewStyleInfo(int rowIndex, int colIndex)
        {
            return Table.GetTableCellStyle(rowIndex, colIndex);
        }

        /// <summary>The current cell of the innermost table control: through the nested table at this one's current row.</summary>
        public GridCurrentCell GetNestedCurrentCell()
        {
            List<Element> shown = Table.DisplayElements;
            var nested = CurrentCell.RowIndex >= 0 && CurrentCell.RowIndex < shown.Count ? shown[CurrentCell.RowIndex] as NestedTable : null;
            return nested != null && owner.GetTable(nested.Descriptor.Name).Shown == nested ? owner.GetTableControl(nested.Descriptor.Name).GetNestedCurrentCell() : CurrentCell;
        }

        Element ElementAt(int row)
        {
            List<Element> shown = Table.DisplayElements;
            return row >= 0 && row < shown.Count ? shown[row] : null;
        }

        protected internal override void OnCurrentCellMoved(GridCurrentCellMovedEventArgs e)
        {
            var nested = ElementAt(CurrentCell.RowIndex) as NestedTable;
            if (nested != null)
                owner.ShowNested(nested);
            owner.FocusParents(this);
            base.OnCurrentCellMoved(e);
            owner.OnTableControlCurrentCellMoved(new GridTableControlCurrentCellMovedEventArgs(this));
        }

        protected internal override void OnCurrentCellStartEditing(CancelEventArgs e)
        {
            base.OnCurrentCellStartEditing(e);
            // The library's GridTableControlCancelEventArgs carries the CancelEventArgs in Inner,
            // so a handler can cancel the edit. This stub's args have no Inner and drop e, so
            // TableControlCurrentCellStartEditing and TableControlCurrentCellAcceptedChanges
            // handlers cannot cancel anything.
            owner.OnTableControlCurrentCellStartEditing(new GridTableControlCancelEventArgs(this));
        }

        protected internal override void OnCurrentCellAcceptedChanges(CancelEventArgs e)
        {
            base.OnCurrentCellAcceptedChanges(e);
            owner.OnTableControlCurrentCellAcceptedChanges(new GridTableControlCancelEventArgs(this));
        }

        protected internal override void OnCurrentCellEditingComplete(EventArgs e)
        {
            base.OnCurrentCellEditingComplete(e);
            owner.OnTableControlCurrentCellEditingComplete(new GridTableControlEventArgs(this));
        }

        protected override void OnPushButtonClick(GridCellPushButtonClickEventArgs e)
        {
            base.OnPushButtonClick(e);
            owner.OnTableControlPushButtonClick(new GridTableControlCellPushButtonClickEventArgs(this, e));
        }

        protected override void OnCellDoubleClick(GridCellClickEventArgs e)
        {
            base.OnCellDoubleClick(e);
            owner.OnTableControlCellClick(new GridTableControlCellClickEventArgs(this, e), true);
        }

        /// <summary>A click on a column header sorts by it: ascending, then the other way.</summary>
        protected override void OnCellClick(GridCellClickEventArgs e)
        {
            base.OnCellClick(e);
            owner.OnTableControlCellClick(new GridTableControlCellClickEventArgs(this, e), false);
            if (e.RowIndex != 0 || e.MouseEventArgs.Button != MouseButtons.Left)
                return;
            GridColumnDescriptor column = TableDescriptor.Columns[e.ColIndex];
            // The sort is queried before it is done.
            owner.OnTableControlQueryAllowSortColumn(new GridQueryAllowSortColumnEventArgs(this, column));
            SortColumnDescriptor sorted = TableDescriptor.SortedColumns[column.Name];
            TableDescriptor.SortedColumns.Clear();
            TableDescriptor.SortedColumns.Add(column.Name, sorted != null && sorted.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending);
        }

        /// <summary>A click on a record's expander (the right end of its first cell) or on a group's caption opens or closes it.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int row, col;
            downCol = ViewLayout.PointToRowCol(e.Location, out row, out col) && row == 0 ? col : -1;
            Element element = ElementAt(row);
            var record = element as Record;
            var group = element as Group;
            if (record != null && record.NestedTables.Count > 0 && col == 0 && ViewLayout.ClientRowColToPoint(row, 1).X - e.X <= 12)
                record.IsExpanded = !record.IsExpanded;
            else if (group != null)
                group.IsExpanded = !group.IsExpanded;
        }

        /// <summary>A column header dropped on another is put before it.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            int row, col;
            if (downCol >= 0 && ViewLayout.PointToRowCol(e.Location, out row, out col) && row == 0 && col != downCol)
            {
                string column = TableDescriptor.Columns[downCol].Name, before = TableDescriptor.Columns[col].Name;
                TableDescriptor.Columns.Move(downCol, col);
                // In the library, TableControlQueryAllowDragColumn is raised before the column
                // moves, and a handler can refuse the drop through AllowDrag. This stub moves the
                // column first and gives its args no AllowDrag, so handlers only learn of a move
                // that has already happened.
                owner.OnTableControlQueryAllowDragColumn(new GridQueryAllowDragColumnEventArgs(GridQueryAllowDragColumnReason.EndDragging, column, before));
                return;
            }
            base.OnMouseClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (int row in ViewLayout.Shown(true))
            {
                var record = ElementAt(row) as Record;
                if (record == null || record.NestedTables.Count == 0)
                    continue;
                Point at = ViewLayout.ClientRowColToPoint(row, 1);
                var box = new Rectangle(at.X - 11, at.Y + (Model.RowHeights[row] - 9) / 2, 9, 9);
                e.Graphics.FillRectangle(SystemBrushes.Window, box);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, box);
                e.Graphics.DrawLine(SystemPens.ControlText, box.X + 2, box.Y + 4, box.X + 6, box.Y + 4);
                if (!record.IsExpanded)
                    e.Graphics.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Y + 6);
            }
        }
    }

    public class GridTableControlEventArgs : EventArgs
    {
        public GridTableControlEventArgs(GridTableControl tableControl)
        {
            TableControl = tableControl;
        }

        public GridTableControl TableControl { get; private set; }
    }

    public delegate void GridTableControlEventHandler(object sender, GridTableControlEventArgs e);

    public class GridTableControlCancelEventArgs : GridTableControlEventArgs
    {
        public GridTableControlCancelEventArgs(GridTableControl tableControl) : base(tableControl)
        {
        }
    }

    public delegate void GridTableControlCancelEventHandler(object sender, GridTableControlCancelEventArgs e);

    public class GridTableControlCurrentCellMovedEventArgs : GridTableControlEventArgs
    {
        public GridTableControlCurrentCellMovedEventArgs(GridTableControl tableControl) : base(tableControl)
        {
        }
    }

    public delegate void GridTableControlCurrentCellMovedEventHandler(object sender, GridTableControlCurrentCellMovedEventArgs e);

    public class GridTableControlCellClickEventArgs : GridTableControlEventArgs
    {
        public GridTableControlCellClickEventArgs(GridTableControl tableControl, GridCellClickEventArgs inner) : base(tableControl)
        {
            Inner = inner;
        }

        public GridCellClickEventArgs Inner { get; private set; }
    }

    public delegate void GridTableControlCellClickEventHandler(object sender, GridTableControlCellClickEventArgs e);

    public class GridTableControlCellPushButtonClickEventArgs : GridTableControlEventArgs
    {
        public GridTableControlCellPushButtonClickEventArgs(GridTableControl tableControl, GridCellPushButtonClickEventArgs inner) : base(tableControl)
        {
            Inner = inner;
        }

        public GridCellPushButtonClickEventArgs Inner { get; private set; }
    }

    public delegate void GridTableControlCellPushButtonClickEventHandler(object sender, GridTableControlCellPushButtonClickEventArgs e);

    public class GridQueryAllowSortColumnEventArgs : GridTableControlEventArgs
    {
        public GridQueryAllowSortColumnEventArgs(GridTableControl tableControl, GridColumnDescriptor column) : base(tableControl)
        {
            Column = column;
        }

        public GridColumnDescriptor Column { get; private set; }
    }

    public delegate void GridQueryAllowSortColumnEventHandler(object sender, GridQueryAllowSortColumnEventArgs e);

    public enum GridQueryAllowDragColumnReason { EndDragging }

    public class GridQueryAllowDragColumnEventArgs : EventArgs
    {
        public GridQueryAllowDragColumnEventArgs(GridQueryAllowDragColumnReason reason, string column, string insertBeforeColumn)
        {
            Reason = reason;
            Column = column;
            InsertBeforeColumn = insertBeforeColumn;
        }

        public GridQueryAllowDragColumnReason Reason { get; private set; }
        public string Column { get; private set; }
        public string InsertBeforeColumn { get; private set; }
    }

    public delegate void GridQueryAllowDragColumnEventHandler(object sender, GridQueryAllowDragColumnEventArgs e);
}
