// Stand-in for the grid library's model: the cells (row 0 and column 0 are headers), their sizes,
// covered ranges and selections; inserting, removing and moving rows and columns moves their contents.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridModel
    {
        readonly List<List<GridStyleInfo>> cells = new List<List<GridStyleInfo>>();

        internal GridModel()
        {
            BaseStylesMap = new GridBaseStylesMap();
            TableStyle = new GridStyleInfo();
            CoveredRanges = new List<GridRangeInfo>();
            Rows = new GridRowColCollection(this, true);
            Cols = new GridRowColCollection(this, false);
            RowHeights = new GridSizeCollection(this, true, 20);
            ColWidths = new GridSizeCollection(this, false, 64);
            Selections = new GridSelections(this);
            BaseFont = Control.DefaultFont;
        }

        public event GridRangeMovedEventHandler RowsMoved;
        public event GridRangeMovedEventHandler ColsMoved;
        public event GridRowColSizeChangedEventHandler RowHeightsChanged;
        public event GridRowColSizeChangedEventHandler ColWidthsChanged;
        public event GridSelectionChangedEventHandler SelectionChanged;
        /// <summary>Raised when what the grid shows has changed.</summary>
        internal event Action Changed;

        internal Font BaseFont;
        public GridBaseStylesMap BaseStylesMap { get; private set; }
        public GridStyleInfo TableStyle { get; private set; }
        public List<GridRangeInfo> CoveredRanges { get; private set; }
        public GridRowColCollection Rows { get; private set; }
        public GridRowColCollection Cols { get; private set; }
        public GridSizeCollection RowHeights { get; private set; }
        public GridSizeCollection ColWidths { get; private set; }
        public GridSelections Selections { get; private set; }

        public virtual int RowCount
        {
            get { return cells.Count - 1; }
            set { Fit(value, ColCount); }
        }

        public virtual int ColCount
        {
            get { return cells.Count == 0 ? 0 : cells[0].Count - 1; }
            set { Fit(RowCount, value); }
        }

        public virtual GridStyleInfo this[int row, int col]
        {
            get { return cells[row][col]; }
        }

        GridStyleInfo NewCell()
        {
            return new GridStyleInfo { Model = this };
        }

        void Fit(int rows, int cols)
        {
            rows = Math.Max(rows, 0);
            cols = Math.Max(cols, 0);
            while (cells.Count > rows + 1)
                cells.RemoveAt(cells.Count - 1);
            while (cells.Count < rows + 1)
                cells.Add(new List<GridStyleInfo>());
            foreach (List<GridStyleInfo> row in cells)
            {
                if (row.Count > cols + 1)
                    row.RemoveRange(cols + 1, row.Count - cols - 1);
                while (row.Count < cols + 1)
                    row.Add(NewCell());
            }
            OnChanged();
        }

        internal protected virtual void InsertRange(bool rows, int at, int count)
        {
            for (int i = 0; i < count; i++)
                if (rows)
                    cells.Insert(at, Enumerable.Range(0, ColCount + 1).Select(c => NewCell()).ToList());
                else
                    foreach (List<GridStyleInfo> row in cells)
                        row.Insert(at, NewCell());
            (rows ? RowHeights : ColWidths).Insert(at, count);
            OnChanged();
        }

        internal protected virtual void RemoveRange(bool rows, int from, int to)
        {
            if (rows)
                cells.RemoveRange(from, to - from + 1);
            else
                foreach (List<GridStyleInfo> row in cells)
                    row.RemoveRange(from, to - from + 1);
            (rows ? RowHeights : ColWidths).Remove(from, to - from + 1);
            OnChanged();
        }

        internal protected virtual void MoveRange(bool rows, int from, int count, int target)
        {
            if (rows)
                Move(cells, from, count, target);
            else
                foreach (List<GridStyleInfo> row in cells)
                    Move(row, from, count, target);
            (rows ? RowHeights : ColWidths).Move(from, count, target);
            OnMoved(rows, from, count, target);
        }

        /// <summary>Takes count items out at from and puts them back starting at target.</summary>
        internal static void Move<T>(List<T> list, int from, int count, int target)
        {
            List<T> block = list.GetRange(from, count);
            list.RemoveRange(from, count);
            list.InsertRange(Math.Min(target, list.Count), block);
        }

        internal void OnMoved(bool rows, int from, int count, int target)
        {
            OnChanged();
            GridRangeMovedEventHandler moved = rows ? RowsMoved : ColsMoved;
            if (moved != null) moved(this, new GridRangeMovedEventArgs(from, count, target));
        }

        internal void OnSizeChanged(bool rows, int from, int to)
        {
            OnChanged();
            GridRowColSizeChangedEventHandler changed = rows ? RowHeightsChanged : ColWidthsChanged;
            if (changed != null) changed(this, new GridRowColSizeChangedEventArgs(from, to));
        }

        internal void OnSelectionChanged(GridRangeInfo range, GridSelectionReason reason)
        {
            OnChanged();
            if (SelectionChanged != null) SelectionChanged(this, new GridSelectionChangedEventArgs(range, reason));
        }

        internal void OnChanged()
        {
            if (Changed != null) Changed();
        }

        internal GridRangeInfo CoveredAt(int row, int col)
        {
            return CoveredRanges.FirstOrDefault(r => r.Contains(row, col));
        }

        /// <summary>The value of a formula: SUM over A1-style cells and ranges (column letters, row numbers).</summary>
        internal string Compute(string formula)
        {
            Match sum = Regex.Match(formula, @"^=\s*SUM\((.*)\)\s*$", RegexOptions.IgnoreCase);
            // Any formula other than a single SUM gives #NAME? in this stub, unlike the library's
            // formula engine, which evaluates many more functions.
            if (!sum.Success)
                return "#NAME?";
            double total = 0;
            foreach (string part in sum.Groups[1].Value.Split(','))
            {
                Match range = Regex.Match(part.Trim().ToUpperInvariant(), @"^([A-Z]+)(\d+)(?::([A-Z]+)(\d+))?$");
                if (!range.Success)
                    return "#VALUE!";
                int top = int.Parse(range.Groups[2].Value), left = Column(range.Groups[1].Value);
                int bottom = range.Groups[4].Success ? int.Parse(range.Groups[4].Value) : top;
                int right = range.Groups[3].Success ? Column(range.Groups[3].Value) : left;
                for (int r = top; r <= bottom; r++)
                    for (int c = left; c <= right; c++)
                    {
                        double value;
                        if (r <= RowCount && c <= ColCount && double.TryParse(this[r, c].FormattedText, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
                            total += value;
                    }
            }
            return total.ToString(CultureInfo.CurrentCulture);
        }

        static int Column(string letters)
        {
            return letters.Aggregate(0, (n, l) => n * 26 + l - 'A' + 1);
        }

        internal static string ColumnName(int col)
        {
            string name = "";
            for (; col > 0; col = (col - 1) / 26)
                name = (char)('A' + (col - 1) % 26) + name;
            return name;
        }
    }

    /// <summary>The rows or the columns of a grid: insert, remove and move them; HeaderCount is the last header's index.</summary>
    public class GridRowColCollection
    {
        readonly GridModel model;
        readonly bool rows;

        internal GridRowColCollection(GridModel model, bool rows)
        {
            this.model = model;
            this.rows = rows;
        }

        public int HeaderCount { get; internal set; }

        public void InsertRange(int insertAt, int count)
        {
            model.InsertRange(rows, insertAt, count);
        }

        public void RemoveRange(int from, int to)
        {
            model.RemoveRange(rows, from, to);
        }

        public void MoveRange(int from, int count, int target)
        {
            model.MoveRange(rows, from, count, target);
        }
    }

    /// <summary>Row heights or column widths; setting one raises RowHeightsChanged or ColWidthsChanged.</summary>
    public class GridSizeCollection
    {
        readonly GridModel model;
        readonly bool rows;
        readonly int size;
        readonly List<int> sizes = new List<int>();

        internal GridSizeCollection(GridModel model, bool rows, int size)
        {
            this.model = model;
            this.rows = rows;
            this.size = size;
        }

        public int this[int index]
        {
            get { return index < sizes.Count ? sizes[index] : size; }
            set
            {
                Fill(index + 1);
                sizes[index] = value;
                model.OnSizeChanged(rows, index, index);
            }
        }

        void Fill(int count)
        {
            while (sizes.Count < count)
                sizes.Add(size);
        }

        internal void Insert(int at, int count)
        {
            Fill(at);
            sizes.InsertRange(at, Enumerable.Repeat(size, count));
        }

        internal void Remove(int from, int count)
        {
            Fill(from + count);
            sizes.RemoveRange(from, count);
        }

        internal void Move(int from, int count, int target)
        {
            Fill(Math.Max(from + count, target));
            GridModel.Move(sizes, from, count, target);
        }

        /// <summary>Sizes the rows or columns of the range to the text of their cells.</summary>
        public void ResizeToFit(GridRangeInfo range)
        {
            int first = range.RangeType == GridRangeInfoType.Table ? 0 : rows ? range.Top : range.Left;
            int last = range.RangeType == GridRangeInfoType.Table ? (rows ? model.RowCount : model.ColCount) : rows ? range.Bottom : range.Right;
            for (int i = first; i <= last; i++)
            {
                int fit = 0;
                for (int j = 0; j <= (rows ? model.ColCount : model.RowCount); j++)
                {
                    GridStyleInfo cell = rows ? model[i, j] : model[j, i];
                    using (Font font = cell.FontOr(model.BaseFont))
                    {
                        Size text = TextRenderer.MeasureText(cell.CellType == "PushButton" ? cell.Description ?? "" : cell.FormattedText, font);
                        fit = Math.Max(fit, (rows ? text.Height : text.Width) + (cell.CellType == "CheckBox" ? 18 : 6));
                    }
                }
                Fill(i + 1);
                sizes[i] = Math.Max(fit, rows ? size : 20);
            }
            model.OnSizeChanged(rows, first, last);
        }
    }

    public class GridSelections
    {
        readonly GridModel model;
        internal readonly List<GridRangeInfo> Ranges = new List<GridRangeInfo>();

        internal GridSelections(GridModel model)
        {
            this.model = model;
        }

        public void Clear()
        {
            if (Ranges.Count == 0)
                return;
            GridRangeInfo cleared = Ranges[0];
            Ranges.Clear();
            model.OnSelectionChanged(cleared, GridSelectionReason.Clear);
        }

        public void SelectRange(GridRangeInfo range, bool select)
        {
            Change(range, select, GridSelectionReason.SelectRange);
        }

        internal void Change(GridRangeInfo range, bool select, GridSelectionReason reason)
        {
            Ranges.RemoveAll(r => r.ToString() == range.ToString());
            if (select)
                Ranges.Add(range);
            model.OnSelectionChanged(range, reason);
        }

        internal bool Contains(int row, int col)
        {
            return Ranges.Any(r => r.Contains(row, col));
        }
    }

    public enum GridSelectionReason
    {
        Clear, SelectRange,
        MouseSelection, ClickCell = MouseSelection,
        KeyboardSelection, Move = KeyboardSelection
    }

    public class GridSelectionChangedEventArgs : EventArgs
    {
        public GridSelectionChangedEventArgs(GridRangeInfo range, GridSelectionReason reason)
        {
            Range = range;
            Reason = reason;
        }

        public GridRangeInfo Range { get; private set; }
        public GridSelectionReason Reason { get; private set; }
    }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    public class GridRangeMovedEventArgs : EventArgs
    {
        public GridRangeMovedEventArgs(int from, int count, int target)
        {
            From = from;
            Count = count;
            Target = target;
        }

        public int From { get; private set; }
        public int Count { get; private set; }
        public int Target { get; private set; }
    }

    public delegate void GridRangeMovedEventHandler(object sender, GridRangeMovedEventArgs e);

    public class GridRowColSizeChangedEventArgs : EventArgs
    {
        public GridRowColSizeChangedEventArgs(int from, int to)
        {
            From = from;
            To = to;
        }

        public int From { get; private set; }
        public int To { get; private set; }
    }

    public delegate void GridRowColSizeChangedEventHandler(object sender, GridRowColSizeChangedEventArgs e);
}
