// Stand-in for the grid library's grid control, the part that the plain, the data-bound and the grouping
// grids share: it shows a GridModel (headers, cells, covered ranges, selection, current cell), scrolls with
// its scroll bars, and turns the user's clicks and keys into the grid's events and edits.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridControlBase : Control
    {
        int pressedRow = -1, pressedCol = -1, anchorRow, anchorCol, endRow, endCol;
        bool dragging;

        protected GridControlBase(GridModel model)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.StandardClick | ControlStyles.StandardDoubleClick | ControlStyles.Selectable, true);
            Model = model;
            Model.BaseFont = Font;
            CurrentCell = new GridCurrentCell(this);
            ViewLayout = new GridViewLayout(this);
            VScrollBar = new VScrollBar { Dock = DockStyle.Right };
            HScrollBar = new HScrollBar { Dock = DockStyle.Bottom };
            Controls.Add(VScrollBar);
            Controls.Add(HScrollBar);
            VScrollBar.ValueChanged += delegate { Invalidate(); };
            HScrollBar.ValueChanged += delegate { Invalidate(); };
            Model.Changed += delegate
            {
                SyncScrollBars();
                Invalidate();
            };
        }

        public event CancelEventHandler CurrentCellStartEditing;
        public event CancelEventHandler CurrentCellAcceptedChanges;
        public event EventHandler CurrentCellEditingComplete;
        public event GridCurrentCellMovedEventHandler CurrentCellMoved;
        public event GridCellClickEventHandler CellClick;
        public event GridCellClickEventHandler CellDoubleClick;
        public event GridCellPushButtonClickEventHandler PushButtonClick;

        public event GridRangeMovedEventHandler RowsMoved { add { Model.RowsMoved += value; } remove { Model.RowsMoved -= value; } }
        public event GridRangeMovedEventHandler ColsMoved { add { Model.ColsMoved += value; } remove { Model.ColsMoved -= value; } }
        public event GridRowColSizeChangedEventHandler RowHeightsChanged { add { Model.RowHeightsChanged += value; } remove { Model.RowHeightsChanged -= value; } }
        public event GridRowColSizeChangedEventHandler ColWidthsChanged { add { Model.ColWidthsChanged += value; } remove { Model.ColWidthsChanged -= value; } }
        public event GridSelectionChangedEventHandler SelectionChanged { add { Model.SelectionChanged += value; } remove { Model.SelectionChanged -= value; } }

        public GridModel Model { get; private set; }
        public GridCurrentCell CurrentCell { get; private set; }
        public GridViewLayout ViewLayout { get; private set; }
        public VScrollBar VScrollBar { get; private set; }
        public HScrollBar HScrollBar { get; private set; }
        /// <summary>True only while the grid commits an edit because it is losing the focus.</summary>
        public bool IsValidating { get; private set; }

        public GridStyleInfo this[int row, int col]
        {
            get { return Model[row, col]; }
        }

        public GridSelections Selections
        {
            get { return Model.Selections; }
        }

        public void RaisePushButtonClick(int rowIndex, int colIndex)
        {
            OnPushButtonClick(new GridCellPushButtonClickEventArgs(rowIndex, colIndex));
        }

        protected virtual void OnPushButtonClick(GridCellPushButtonClickEventArgs e)
        {
            if (PushButtonClick != null) PushButtonClick(this, e);
        }

        protected virtual void OnCellClick(GridCellClickEventArgs e)
        {
            if (CellClick != null) CellClick(this, e);
        }

        protected virtual void OnCellDoubleClick(GridCellClickEventArgs e)
        {
            if (CellDoubleClick != null) CellDoubleClick(this, e);
        }

        protected internal virtual void OnCurrentCellStartEditing(CancelEventArgs e)
        {
            if (CurrentCellStartEditing != null) CurrentCellStartEditing(this, e);
        }

        protected internal virtual void OnCurrentCellAcceptedChanges(CancelEventArgs e)
        {
            if (CurrentCellAcceptedChanges != null) CurrentCellAcceptedChanges(this, e);
        }

        protected internal virtual void OnCurrentCellEditingComplete(EventArgs e)
        {
            if (CurrentCellEditingComplete != null) CurrentCellEditingComplete(this, e);
        }

        protected internal virtual void OnCurrentCellMoved(GridCurrentCellMovedEventArgs e)
        {
            if (CurrentCellMoved != null) CurrentCellMoved(this, e);
        }

        internal int HeaderRows { get { return Model.Rows.HeaderCount; } }
        internal int HeaderCols { get { return Model.Cols.HeaderCount; } }
        internal int TopRow { get { return HeaderRows + 1 + VScrollBar.Value; } }
        internal int LeftCol { get { return HeaderCols + 1 + HScrollBar.Value; } }

        /// <summary>A scroll bar's Value is the number of rows or columns scrolled past the headers.</summary>
        void SyncScrollBars()
        {
            VScrollBar.Maximum = Math.Max(0, Model.RowCount - HeaderRows - 1);
            HScrollBar.Maximum = Math.Max(0, Model.ColCount - HeaderCols - 1);
            VScrollBar.LargeChange = HScrollBar.LargeChange = 1;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            SyncScrollBars();
            base.OnHandleCreated(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            Model.BaseFont = Font;
            base.OnFontChanged(e);
        }

        internal bool IsHeader(int row, int col)
        {
            return row <= HeaderRows || col <= HeaderCols;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.AppWorkspace);
            foreach (int row in ViewLayout.Shown(true))
                foreach (int col in ViewLayout.Shown(false))
                    PaintCell(e.Graphics, row, col);
        }

        void PaintCell(Graphics g, int row, int col)
        {
            GridRangeInfo covered = IsHeader(row, col) ? null : Model.CoveredAt(row, col);
            if (covered != null && (row != covered.Top || col != covered.Left))
                return;
            Rectangle rect = covered == null ? ViewLayout.CellRect(row, col) : Rectangle.Union(ViewLayout.CellRect(row, col), ViewLayout.CellRect(covered.Bottom, covered.Right));
            GridStyleInfo cell = Model[row, col];
            bool header = IsHeader(row, col);
            using (var back = new SolidBrush(header ? SystemColors.Control : cell.BackColorOr(Model.TableStyle.BackColorOr(SystemColors.Window))))
                g.FillRectangle(back, rect);
            g.DrawRectangle(header ? SystemPens.ControlDark : SystemPens.ControlLight, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);

            string text = CurrentCell.IsEditing && row == CurrentCell.RowIndex && col == CurrentCell.ColIndex ? CurrentCell.EditText : cell.FormattedText;
            if (header && text == "")
                text = row <= HeaderRows && col > HeaderCols ? GridModel.ColumnName(col) : col <= HeaderCols && row > HeaderRows ? row.ToString() : "";
            Rectangle inner = Rectangle.Inflate(rect, -2, -1);
            if (cell.CellType == "CheckBox" && !header)
            {
                PaintCheckBox(g, cell, new Rectangle(inner.X, inner.Y + (inner.Height - 13) / 2, 13, 13));
                inner = Rectangle.FromLTRB(inner.X + 16, inner.Y, inner.Right, inner.Bottom);
                text = "";
            }
            else if (cell.CellType == "PushButton" && !header)
            {
                ControlPaint.DrawButton(g, inner, ButtonState.Normal);
                TextRenderer.DrawText(g, cell.Description, Font, inner, SystemColors.ControlText);
                text = "";
            }
            else if (cell.PasswordChar != '\0')
                text = new string(cell.PasswordChar, text.Length);
            using (Font font = cell.FontOr(Font))
                TextRenderer.DrawText(g, text, font, inner, header ? SystemColors.ControlText : cell.TextColorOr(ForeColor),
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
            if (!header && Selections.Contains(row, col))
                using (var selected = new SolidBrush(Color.FromArgb(70, SystemColors.Highlight)))
                    g.FillRectangle(selected, rect);
            if (row == CurrentCell.RowIndex && col == CurrentCell.ColIndex)
                using (var pen = new Pen(SystemColors.WindowText, 2))
                    g.DrawRectangle(pen, rect.X + 1, rect.Y + 1, rect.Width - 2, rect.Height - 2);
        }

        static void PaintCheckBox(Graphics g, GridStyleInfo cell, Rectangle box)
        {
            string value = cell.Text;
            ButtonState state = value == cell.CheckBoxOptions.CheckedValue ? ButtonState.Checked
                : value == cell.CheckBoxOptions.IndetermValue && cell.TriState ? ButtonState.Checked | ButtonState.Inactive : ButtonState.Normal;
            ControlPaint.DrawCheckBox(g, box, state);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (!ViewLayout.PointToRowCol(e.Location, out pressedRow, out pressedCol))
            {
                pressedRow = pressedCol = -1;
                return;
            }
            GridRangeInfo covered = Model.CoveredAt(pressedRow, pressedCol);
            if (covered != null && !IsHeader(pressedRow, pressedCol))
            {
                pressedRow = covered.Top;
                pressedCol = covered.Left;
            }
            if (e.Button == MouseButtons.Left && !IsHeader(pressedRow, pressedCol))
            {
                Selections.Clear();
                CurrentCell.MoveTo(pressedRow, pressedCol);
                anchorRow = endRow = pressedRow;
                anchorCol = endCol = pressedCol;
                dragging = true;
            }
        }

        /// <summary>A drag from a cell over others selects them.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int row, col;
            if (dragging && ViewLayout.PointToRowCol(e.Location, out row, out col) && !IsHeader(row, col) && (row != endRow || col != endCol))
            {
                endRow = row;
                endCol = col;
                Selections.Ranges.Clear();
                Selections.Change(GridRangeInfo.Cells(anchorRow, anchorCol, row, col), true, GridSelectionReason.MouseSelection);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            dragging = false;
            base.OnMouseUp(e);
        }

        /// <summary>A click raises CellClick; on a push button it raises PushButtonClick, on a check box it sets the next value.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (pressedRow < 0)
                return;
            OnCellClick(new GridCellClickEventArgs(pressedRow, pressedCol, e));
            if (IsHeader(pressedRow, pressedCol) || e.Button != MouseButtons.Left)
                return;
            GridStyleInfo cell = Model[pressedRow, pressedCol];
            if (cell.CellType == "PushButton")
                RaisePushButtonClick(pressedRow, pressedCol);
            else if (cell.CellType == "CheckBox")
            {
                GridCheckBoxOptions options = cell.CheckBoxOptions;
                string value = cell.Text;
                CurrentCell.Commit(value == options.CheckedValue ? (cell.TriState ? options.IndetermValue : options.UncheckedValue)
                    : value == options.IndetermValue && cell.TriState ? options.UncheckedValue : options.CheckedValue);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (pressedRow >= 0)
                OnCellDoubleClick(new GridCellClickEventArgs(pressedRow, pressedCol, e));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return (keyData & ~Keys.Shift) == Keys.Left || (keyData & ~Keys.Shift) == Keys.Right || (keyData & ~Keys.Shift) == Keys.Up
                || (keyData & ~Keys.Shift) == Keys.Down || keyData == Keys.Enter || keyData == Keys.Escape || base.IsInputKey(keyData);
        }

        /// <summary>Arrows move the current cell (with Shift they select), F2 edits, Enter commits, Escape cancels.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int dRow = e.KeyCode == Keys.Up ? -1 : e.KeyCode == Keys.Down ? 1 : 0;
            int dCol = e.KeyCode == Keys.Left ? -1 : e.KeyCode == Keys.Right ? 1 : 0;
            if (e.KeyCode == Keys.Enter)
                CurrentCell.EndEdit();
            else if (e.KeyCode == Keys.Escape)
                CurrentCell.CancelEdit();
            else if (e.KeyCode == Keys.F2)
                CurrentCell.BeginEdit();
            else if ((dRow != 0 || dCol != 0) && CurrentCell.RowIndex >= 0)
            {
                if (!e.Shift)
                {
                    Selections.Clear();
                    CurrentCell.MoveTo(Clamp(CurrentCell.RowIndex + dRow, HeaderRows, Model.RowCount), Clamp(CurrentCell.ColIndex + dCol, HeaderCols, Model.ColCount));
                    return;
                }
                if (Selections.Ranges.Count == 0)
                {
                    endRow = CurrentCell.RowIndex;
                    endCol = CurrentCell.ColIndex;
                }
                endRow = Clamp(endRow + dRow, HeaderRows, Model.RowCount);
                endCol = Clamp(endCol + dCol, HeaderCols, Model.ColCount);
                Selections.Ranges.Clear();
                Selections.Change(GridRangeInfo.Cells(CurrentCell.RowIndex, CurrentCell.ColIndex, endRow, endCol), true, GridSelectionReason.KeyboardSelection);
            }
        }

        static int Clamp(int value, int header, int count)
        {
            return Math.Max(header + 1, Math.Min(count, value));
        }

        /// <summary>A typed character edits the current cell; the first one replaces its text.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == '\b' || !char.IsControl(e.KeyChar))
                CurrentCell.Type(e.KeyChar);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            IsValidating = true;
            try
            {
                CurrentCell.EndEdit();
            }
            finally
            {
                IsValidating = false;
            }
            base.OnValidating(e);
        }
    }

    public class GridCurrentCell
    {
        readonly GridControlBase grid;
        bool modified;

        internal GridCurrentCell(GridControlBase grid)
        {
            this.grid = grid;
            RowIndex = ColIndex = -1;
        }

        public int RowIndex { get; private set; }
        public int ColIndex { get; private set; }
        public bool HasControlFocus { get; set; }
        internal bool IsEditing { get; private set; }
        internal string EditText { get; private set; }

        /// <summary>For a ComboBox cell a GridComboBoxCellRenderer, for others the plain renderer.</summary>
        public GridCellRendererBase Renderer
        {
            // Each get builds a new renderer holding the cell's value at that moment. The grid
            // library instead keeps one renderer per cell type and shares it among cells.
            get
            {
                GridStyleInfo cell = grid.Model[RowIndex, ColIndex];
                object value = IsEditing ? EditText : cell.CellValue;
                return cell.CellType == "ComboBox" ? new GridComboBoxCellRenderer(value, cell.ChoiceList) : new GridCellRendererBase(value);
            }
        }

        public void MoveTo(int rowIndex, int colIndex)
        {
            if (rowIndex == RowIndex && colIndex == ColIndex)
                return;
            EndEdit();
            RowIndex = rowIndex;
            ColIndex = colIndex;
            grid.Invalidate();
            grid.OnCurrentCellMoved(new GridCurrentCellMovedEventArgs());
        }

        /// <summary>Puts the current cell on a row and column without raising CurrentCellMoved.</summary>
        internal void Place(int rowIndex, int colIndex)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            grid.Invalidate();
        }

        public void BeginEdit()
        {
            if (IsEditing || RowIndex < 0)
                return;
            var e = new CancelEventArgs();
            grid.OnCurrentCellStartEditing(e);
            if (e.Cancel)
                return;
            IsEditing = true;
            modified = false;
            EditText = grid.Model[RowIndex, ColIndex].Text;
            grid.Invalidate();
        }

        internal void Type(char key)
        {
            if (!IsEditing)
            {
                BeginEdit();
                if (!IsEditing)
                    return;
                EditText = "";
            }
            EditText = key == '\b' ? EditText.Substring(0, Math.Max(0, EditText.Length - 1)) : EditText + key;
            modified = true;
            grid.Invalidate();
        }

        /// <summary>Edits the current cell to this value and commits it, as a user's edit does.</summary>
        internal void Commit(string value)
        {
            BeginEdit();
            EditText = value;
            modified = IsEditing;
            EndEdit();
        }

        /// <summary>Stores a changed value, then raises CurrentCellAcceptedChanges and CurrentCellEditingComplete.</summary>
        public void EndEdit()
        {
            if (!IsEditing)
                return;
            IsEditing = false;
            if (modified)
            {
                modified = false;
                grid.Model[RowIndex, ColIndex].CellValue = EditText;
                grid.OnCurrentCellAcceptedChanges(new CancelEventArgs());
            }
            grid.OnCurrentCellEditingComplete(EventArgs.Empty);
            grid.Invalidate();
        }

        internal void CancelEdit()
        {
            IsEditing = modified = false;
            grid.Invalidate();
        }
    }

    public class GridCellRendererBase
    {
        internal GridCellRendererBase(object value)
        {
            ControlValue = value;
        }

        /// <summary>The value the cell's editor holds.</summary>
        public object ControlValue { get; private set; }
    }

    public class GridComboBoxCellRenderer : GridCellRendererBase
    {
        internal GridComboBoxCellRenderer(object value, System.Collections.Specialized.StringCollection choices) : base(value)
        {
            ListBoxPart = new ListBox();
            foreach (string choice in choices)
                ListBoxPart.Items.Add(choice);
            ListBoxPart.SelectedIndex = ListBoxPart.Items.IndexOf(Convert.ToString(value));
        }

        /// <summary>The cell's choices, SelectedIndex the chosen one.</summary>
        public ListBox ListBoxPart { get; private set; }
    }

    /// <summary>Where rows and columns are in the grid's client area: headers first, then from the scroll position.</summary>
    public class GridViewLayout
    {
        readonly GridControlBase grid;

        internal GridViewLayout(GridControlBase grid)
        {
            this.grid = grid;
        }

        /// <summary>The top-left client point of the cell at the current scroll position.</summary>
        public Point ClientRowColToPoint(int rowIndex, int colIndex)
        {
            return new Point(Start(false, colIndex), Start(true, rowIndex));
        }

        int Size(bool rows, int index)
        {
            return rows ? grid.Model.RowHeights[index] : grid.Model.ColWidths[index];
        }

        int Start(bool rows, int index)
        {
            int headers = rows ? grid.HeaderRows : grid.HeaderCols, first = rows ? grid.TopRow : grid.LeftCol, at = 0;
            for (int i = 0; i <= headers && i < index; i++)
                at += Size(rows, i);
            if (index <= headers)
                return at;
            for (int i = first; i < index; i++)
                at += Size(rows, i);
            for (int i = index; i < first; i++)
                at -= Size(rows, i);
            return at;
        }

        internal Rectangle CellRect(int row, int col)
        {
            return new Rectangle(ClientRowColToPoint(row, col), new Size(Size(false, col), Size(true, row)));
        }

        /// <summary>The header rows or columns, then those from the scroll position that fit in the client area.</summary>
        internal IEnumerable<int> Shown(bool rows)
        {
            int headers = rows ? grid.HeaderRows : grid.HeaderCols, count = rows ? grid.Model.RowCount : grid.Model.ColCount;
            int extent = rows ? grid.ClientSize.Height - grid.HScrollBar.Height : grid.ClientSize.Width - grid.VScrollBar.Width;
            for (int i = 0; i <= headers && i <= count; i++)
                yield return i;
            for (int i = rows ? grid.TopRow : grid.LeftCol; i <= count && Start(rows, i) < extent; i++)
                yield return i;
        }

        internal bool PointToRowCol(Point p, out int row, out int col)
        {
            row = Shown(true).Where(r => p.Y >= Start(true, r) && p.Y < Start(true, r) + Size(true, r)).DefaultIfEmpty(-1).First();
            col = Shown(false).Where(c => p.X >= Start(false, c) && p.X < Start(false, c) + Size(false, c)).DefaultIfEmpty(-1).First();
            return row >= 0 && col >= 0;
        }
    }

    public class GridCurrentCellMovedEventArgs : EventArgs
    {
    }

    public delegate void GridCurrentCellMovedEventHandler(object sender, GridCurrentCellMovedEventArgs e);

    public class GridCellClickEventArgs : EventArgs
    {
        public GridCellClickEventArgs(int rowIndex, int colIndex, MouseEventArgs mouseEventArgs)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            MouseEventArgs = mouseEventArgs;
        }

        public int RowIndex { get; private set; }
        public int ColIndex { get; private set; }
        public MouseEventArgs MouseEventArgs { get; private set; }
    }

    public delegate void GridCellClickEventHandler(object sender, GridCellClickEventArgs e);

    public class GridCellPushButtonClickEventArgs : EventArgs
    {
        public GridCellPushButtonClickEventArgs(int rowIndex, int colIndex)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
        }

        public int RowIndex { get; private set; }
        public int ColIndex { get; private set; }
    }

    public delegate void GridCellPushButtonClickEventHandler(object sender, GridCellPushButtonClickEventArgs e);
}
