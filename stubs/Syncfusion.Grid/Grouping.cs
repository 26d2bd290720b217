// Stand-in for the grouping library's data side: the records of a bound table, in bound order, with the
// nested tables that the data set's relations give each record; descriptors of a table's columns, sorting
// and grouping; and the rows (display elements) a table shows: the column header, groups, records, and
// under an expanded record its nested tables.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace Syncfusion.Collections
{
    public enum ListPropertyChangedType { Insert, Remove }

    public class ListPropertyChangedEventArgs : EventArgs
    {
        public ListPropertyChangedEventArgs(ListPropertyChangedType action, object item)
        {
            Action = action;
            Item = item;
        }

        public ListPropertyChangedType Action { get; private set; }
        public object Item { get; private set; }
    }
}

namespace Syncfusion.Grouping
{
    public enum DisplayElementKind { ColumnHeader, Caption, Record, NestedTable }

    public abstract class Element
    {
        public abstract DisplayElementKind Kind { get; }
    }

    class ColumnHeaderRow : Element
    {
        public override DisplayElementKind Kind { get { return DisplayElementKind.ColumnHeader; } }
    }

    public class Record : Element
    {
        internal readonly DataRow Row;
        internal readonly TableDescriptor Descriptor;
        /// <summary>The nested table holding this record, null at the top.</summary>
        internal readonly NestedTable Parent;
        NestedTableCollection nested;
        bool expanded;

        internal Record(DataRow row, TableDescriptor descriptor, NestedTable parent)
        {
            Row = row;
            Descriptor = descriptor;
            Parent = parent;
        }

        public override DisplayElementKind Kind { get { return DisplayElementKind.Record; } }
        public TableDescriptor ParentTableDescriptor { get { return Descriptor; } }
        /// <summary>The records this one is counted among: its nested table's, or its table's.</summary>
        public Group ParentDetails { get { return Parent != null ? Parent.ChildTable : Descriptor.Owner.Table.TopGroup; } }
        public ChildTable ParentChildTable { get { return Parent == null ? null : Parent.ChildTable; } }

        /// <summary>One per relation of its table.</summary>
        public NestedTableCollection NestedTables
        {
            get
            {
                if (nested == null)
                {
                    nested = new NestedTableCollection();
                    nested.AddRange(Descriptor.Children.Select(child => new NestedTable(this, child)));
                }
                return nested;
            }
        }

        public bool IsExpanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value)
                    return;
                expanded = value;
                if (value)
                    foreach (NestedTable table in NestedTables)
                        Descriptor.Owner.ShowNested(table);
                Descriptor.Owner.Refresh();
                Descriptor.Owner.OnRecordExpandedOrCollapsed(this, value);
            }
        }

        public void SetCurrent()
        {
            Descriptor.Owner.MakeCurrent(this);
        }

        public void BeginEdit()
        {
            Row.BeginEdit();
        }

        public void SetValue(string column, object value)
        {
            Row[column] = value == null || value as string == "" ? DBNull.Value : value;
        }

        public void EndEdit()
        {
            Row.EndEdit();
        }
    }

    public class NestedTableCollection : List<NestedTable>
    {
        public int IndexOf(string name)
        {
            return FindIndex(table => table.ChildTable.Name == name);
        }
    }

    public class NestedTable : Element
    {
        internal readonly TableDescriptor Descriptor;

        internal NestedTable(Record parentRecord, TableDescriptor descriptor)
        {
            ParentRecord = parentRecord;
            Descriptor = descriptor;
            ChildTable = new ChildTable(this);
        }

        public override DisplayElementKind Kind { get { return DisplayElementKind.NestedTable; } }
        public Record ParentRecord { get; private set; }
        public ChildTable ChildTable { get; private set; }
        public List<Record> Records { get { return ChildTable.Records; } }

        public override string ToString()
        {
            return Descriptor.Name + ": " + Records.Count + " records";
        }
    }

    /// <summary>Records shown together: a group of equal values in a grouped column (a caption row), a nested table's records, or a table's.</summary>
    public class Group : Element
    {
        internal Func<List<Record>> Source;
        readonly TableDescriptor descriptor;
        readonly string caption;
        bool expanded = true;

        internal Group(TableDescriptor descriptor, string caption, Func<List<Record>> source)
        {
            this.descriptor = descriptor;
            this.caption = caption;
            Source = source;
        }

        public override DisplayElementKind Kind { get { return DisplayElementKind.Caption; } }
        public List<Record> Records { get { return Source(); } }
        /// <summary>The grouped column's value that the group's records share.</summary>
        public object Category { get; internal set; }

        public bool IsExpanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value)
                    return;
                expanded = value;
                descriptor.Owner.Refresh();
                if (value)
                    descriptor.Owner.OnGroupExpanded(this);
            }
        }

        public override string ToString()
        {
            return (expanded ? "- " : "+ ") + caption + " (" + Records.Count + " records)";
        }
    }

    public class ChildTable : Group
    {
        internal ChildTable(NestedTable table) : base(table.Descriptor, table.Descriptor.Name, null)
        {
            ParentNestedTable = table;
            Source = () => table.ParentRecord.Row.GetChildRows(table.Descriptor.Relation).Where(TableDescriptor.Live)
                .Select(row => table.Descriptor.Owner.RecordOf(row, table.Descriptor, table)).ToList();
        }

        public NestedTable ParentNestedTable { get; private set; }
        public string Name { get { return ParentNestedTable.Descriptor.Name; } }
        /// <summary>The rows the nested table shows, by index.</summary>
        public List<Element> NestedElements { get { return ParentNestedTable.Descriptor.Display(ParentNestedTable, Records); } }
    }

    public class Table
    {
        internal readonly GridGroupingControl Owner;
        internal readonly TableDescriptor Descriptor;
        internal readonly Group TopGroup;
        /// <summary>For a child relation's table: the nested table that its table control shows.</summary>
        internal NestedTable Shown;

        internal Table(GridGroupingControl owner, TableDescriptor descriptor)
        {
            Owner = owner;
            Descriptor = descriptor;
            TopGroup = new Group(descriptor, descriptor.Name, () => Records);
            SelectedRecords = new SelectedRecordsCollection(this);
        }

        public TableDescriptor ParentTableDescriptor { get { return Descriptor; } }
        public SelectedRecordsCollection SelectedRecords { get; private set; }

        /// <summary>In bound order.</summary>
        public List<Record> Records
        {
            get
            {
                if (Descriptor.ParentTableDescriptor != null)
                    return Shown == null ? new List<Record>() : Shown.Records;
                return Descriptor.Source.Rows.Cast<DataRow>().Where(TableDescriptor.Live).Select(row => Owner.RecordOf(row, Descriptor, null)).ToList();
            }
        }

        /// <summary>
        /// In this stub, Records is already in bound order whatever the sorting, so both lists are
        /// the same; in the library, Records follows the table's sort and UnsortedRecords keeps the
        /// source order.
        /// </summary>
        public List<Record> UnsortedRecords { get { return Records; } }

        /// <summary>The rows its table control shows; the index is the row index.</summary>
        public List<Element> DisplayElements
        {
            get
            {
                if (Descriptor.ParentTableDescriptor == null)
                    return Descriptor.Display(this, Records);
                return Shown == null ? new List<Element> { Descriptor.Header } : Shown.ChildTable.NestedElements;
            }
        }

        public List<Element> Elements { get { return DisplayElements; } }

        /// <summary>The element at the current cell; through a nested table, the element current in it.</summary>
        public Element GetInnerMostCurrentElement()
        {
            int row = Owner.GetTableControl(Descriptor.Name).CurrentCell.RowIndex;
            List<Element> shown = DisplayElements;
            Element element = row >= 0 && row < shown.Count ? shown[row] : null;
            var nested = element as NestedTable;
            return nested != null && Owner.GetTable(nested.Descriptor.Name).Shown == nested ? Owner.GetTable(nested.Descriptor.Name).GetInnerMostCurrentElement() : element;
        }
    }

    public class SelectedRecord
    {
        internal SelectedRecord(Record record)
        {
            Record = record;
        }

        public Record Record { get; private set; }
    }

    public class SelectedRecordsCollection
    {
        readonly Table table;
        readonly List<Record> records = new List<Record>();

        internal SelectedRecordsCollection(Table table)
        {
            this.table = table;
        }

        public void Add(Record record)
        {
            records.Add(record);
            table.Owner.OnSelectedRecordsChanged(table, SelectedRecordsChangedType.ItemAdded, record);
        }

        public void Remove(Record record)
        {
            if (records.Remove(record))
                table.Owner.OnSelectedRecordsChanged(table, SelectedRecordsChangedType.ItemRemoved, record);
        }

        public void Clear()
        {
            foreach (Record record in records.ToList())
                Remove(record);
        }
    }

    public class SourceListDescriptor
    {
        public string Name { get; internal set; }
    }

    public class TableDescriptor : SourceListDescriptor
    {
        internal readonly GridGroupingControl Owner;
        internal readonly DataTable Source;
        internal readonly DataRelation Relation;
        internal readonly List<TableDescriptor> Children = new List<TableDescriptor>();
        internal readonly Element Header = new ColumnHeaderRow();
        readonly Dictionary<Tuple<object, string>, Group> groups = new Dictionary<Tuple<object, string>, Group>();

        internal TableDescriptor(GridGroupingControl owner, DataTable source, DataRelation relation, TableDescriptor parent)
        {
            Owner = owner;
            Source = source;
            Relation = relation;
            ParentTableDescriptor = parent;
            Name = relation == null ? source.TableName : relation.RelationName;
            Columns = new GridColumnDescriptorCollection(this);
            Columns.AddRange(source.Columns.Cast<DataColumn>().Select(column => new GridColumnDescriptor(column.ColumnName)));
            SortedColumns = new SortColumnDescriptorCollection(this, false);
            GroupedColumns = new SortColumnDescriptorCollection(this, true);
            foreach (DataRelation child in source.ChildRelations)
                Children.Add(new GridTableDescriptor(owner, child.ChildTable, child, this));
        }

        public TableDescriptor ParentTableDescriptor { get; private set; }
        public GridColumnDescriptorCollection Columns { get; private set; }
        public SortColumnDescriptorCollection SortedColumns { get; private set; }
        public SortColumnDescriptorCollection GroupedColumns { get; private set; }

        public string GetName()
        {
            return Name;
        }

        /// <summary>A field is a column's place in Columns, and the table control shows field n as column n.</summary>
        public int NameToField(string name)
        {
            return Columns.FindIndex(column => column.Name == name);
        }

        public int FieldToColIndex(int field)
        {
            return field;
        }

        public int ColIndexToField(int colIndex)
        {
            return colIndex;
        }

        public void ColumnToRowColIndex(string name, out int rowIndex, out int colIndex)
        {
            rowIndex = 0;
            colIndex = NameToField(name);
        }

        internal static bool Live(DataRow row)
        {
            return row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached;
        }

        /// <summary>The column header, then the records sorted and grouped, each expanded record followed by its nested tables.</summary>
        internal List<Element> Display(object container, List<Record> records)
        {
            var shown = new List<Element> { Header };
            Add(shown, container, Sort(records), 0, "");
            return shown;
        }

        void Add(List<Element> shown, object container, List<Record> records, int level, string key)
        {
            if (level < GroupedColumns.Items.Count)
            {
                string column = GroupedColumns.Items[level].Name;
                foreach (var same in records.GroupBy(r => Convert.ToString(r.Row[column])).OrderBy(g => g.Key))
                {
                    List<Record> members = same.ToList();
                    var groupKey = Tuple.Create(container, key + "/" + column + "=" + same.Key);
                    Group group;
                    if (!groups.TryGetValue(groupKey, out group))
                        groups[groupKey] = group = new Group(this, column + ": " + same.Key, null) { Category = same.Key };
                    group.Source = () => members;
                    shown.Add(group);
                    if (group.IsExpanded)
                        Add(shown, container, members, level + 1, groupKey.Item2);
                }
                return;
            }
            foreach (Record record in records)
            {
                shown.Add(record);
                if (record.IsExpanded)
                    shown.AddRange(record.NestedTables);
            }
        }

        List<Record> Sort(List<Record> records)
        {
            IEnumerable<Record> sorted = records;
            foreach (SortColumnDescriptor sort in Enumerable.Reverse(SortedColumns.Items))
            {
                string column = sort.Name;
                Func<Record, object> value = r => r.Row[column] is DBNull ? null : r.Row[column];
                sorted = sort.SortDirection == ListSortDirection.Ascending ? sorted.OrderBy(value, Comparer<object>.Default) : sorted.OrderByDescending(value, Comparer<object>.Default);
            }
            return sorted.ToList();
        }
    }

    public class SortColumnDescriptor
    {
        internal SortColumnDescriptor(string name, ListSortDirection direction, TableDescriptor table)
        {
            Name = name;
            SortDirection = direction;
            TableDescriptor = table;
        }

        public string Name { get; private set; }
        public ListSortDirection SortDirection { get; private set; }
        public TableDescriptor TableDescriptor { get; private set; }
    }

    /// <summary>A table's sorted or grouped columns; a change to the grouped ones raises the control's PropertyChanged.</summary>
    public class SortColumnDescriptorCollection
    {
        readonly TableDescriptor table;
        readonly bool grouped;
        internal readonly List<SortColumnDescriptor> Items = new List<SortColumnDescriptor>();

        internal SortColumnDescriptorCollection(TableDescriptor table, bool grouped)
        {
            this.table = table;
            this.grouped = grouped;
        }

        /// <summary>The column's descriptor, null when it is not in the collection.</summary>
        public SortColumnDescriptor this[string name]
        {
            get { return Items.FirstOrDefault(item => item.Name == name); }
        }

        public void Add(string name)
        {
            Add(name, ListSortDirection.Ascending);
        }

        public void Add(string name, ListSortDirection direction)
        {
            var item = new SortColumnDescriptor(name, direction, table);
            Items.Add(item);
            Changed(Syncfusion.Collections.ListPropertyChangedType.Insert, item);
        }

        public void Remove(string name)
        {
            SortColumnDescriptor item = this[name];
            if (item != null && Items.Remove(item))
                Changed(Syncfusion.Collections.ListPropertyChangedType.Remove, item);
        }

        public void Clear()
        {
            Items.Clear();
            table.Owner.Refresh();
        }

        void Changed(Syncfusion.Collections.ListPropertyChangedType action, SortColumnDescriptor item)
        {
            table.Owner.Refresh();
            if (grouped)
                table.Owner.OnGroupedColumnsChanged(table, new Syncfusion.Collections.ListPropertyChangedEventArgs(action, item));
        }
    }

    public class RecordEventArgs : EventArgs
    {
        public RecordEventArgs(Record record)
        {
            Record = record;
        }

        public Record Record { get; private set; }
    }

    public delegate void RecordEventHandler(object sender, RecordEventArgs e);

    public class GroupEventArgs : EventArgs
    {
        public GroupEventArgs(Group group)
        {
            Group = group;
        }

        public Group Group { get; private set; }
    }

    public delegate void GroupEventHandler(object sender, GroupEventArgs e);

    public enum SelectedRecordsChangedType { ItemAdded, ItemRemoved }

    public class SelectedRecordsChangedEventArgs : EventArgs
    {
        public SelectedRecordsChangedEventArgs(SelectedRecordsChangedType action, Table table, SelectedRecord selectedRecord)
        {
            Action = action;
            Table = table;
            SelectedRecord = selectedRecord;
        }

        public SelectedRecordsChangedType Action { get; private set; }
        public Table Table { get; private set; }
        public SelectedRecord SelectedRecord { get; private set; }
    }

    public delegate void SelectedRecordsChangedEventHandler(object sender, SelectedRecordsChangedEventArgs e);

    /// <summary>A descriptor's property changed; Inner holds the change inside it (a child relation's, or the list's).</summary>
    public class DescriptorPropertyChangedEventArgs : EventArgs
    {
        readonly TableDescriptor child;

        internal DescriptorPropertyChangedEventArgs(string propertyName, EventArgs inner, TableDescriptor child = null)
        {
            PropertyName = propertyName;
            Inner = inner;
            this.child = child;
        }

        public string PropertyName { get; private set; }
        public EventArgs Inner { get; private set; }

        /// <summary>For a "Relations" change: the child table's change, and its descriptor.</summary>
        public DescriptorPropertyChangedEventArgs GetNestedChildTableDescriptorEvent(ref TableDescriptor descriptor)
        {
            descriptor = child;
            return (DescriptorPropertyChangedEventArgs)Inner;
        }
    }

    public delegate void DescriptorPropertyChangedEventHandler(object sender, DescriptorPropertyChangedEventArgs e);
}
