/*
 * Records user actions on a Syncfusion grid as named test steps and replays those steps later.
 * InitEventListener subscribes handlers to grid events, and each handler passes a step name and
 * its arguments to RecordFunction. The public replay methods take the same names and argument
 * order as the recorded steps. Each one calls PrepareForReplay, acts on the grid and reports pass
 * or fail through ReplayReportStep. Recording and replay share value encodings: checkbox states
 * travel as "true", "false" or "indetermined", and combo box choices travel as a list index. The
 * query methods read counts and cell contents without recording anything.
 */
using System;
using System.Collections.Generic;
using Mercury.QTP.CustomServer;
using System.Windows.Forms;
using System.Drawing;
using Syncfusion.Windows.Forms.Grid;
using System.ComponentModel;

#pragma warning disable 0618
namespace Syncfusion.TestStudio.Grid
{
    /// <summary>
    /// Custom server for the grid. Every member reaches the grid through base.SourceControl and
    /// acts only when that control is a Syncfusion GridControl, so it holds no grid state of its
    /// own.
    /// </summary>
    public class GridControl : CustomServerBase ,IGridControlReplay
    {
        public GridControl()
        {
        }
 
        /// <summary>
        /// Asks the host to deliver only mouse messages to this server. Keyboard input reaches the
        /// recording only through the grid events handled below.
        /// </summary>
        public override WND_MsgFilter GetWndMessageFilter()
        {
            return WND_MsgFilter.WND_MSG_FILTER_MOUSE_MESSAGES;
        }

        /// <summary>
        /// Attaches each recording handler when the source control is a grid, and does nothing for
        /// any other control. ReleaseEventListener must remove the same set, or detached servers
        /// would keep recording.
        /// </summary>
        public override void InitEventListener()
        {
            if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
            {
                Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                grid.CurrentCellAcceptedChanges += new CancelEventHandler(grid_CurrentCellAcceptedChanges);
                grid.CurrentCellEditingComplete += new EventHandler(grid_CurrentCellEditingComplete);
                grid.CurrentCellMoved += new GridCurrentCellMovedEventHandler(grid_CurrentCellMoved);
                grid.CurrentCellStartEditing += new CancelEventHandler(grid_CurrentCellStartEditing);
                grid.CellClick += new GridCellClickEventHandler(grid_CellClick);
                grid.CellDoubleClick += new GridCellClickEventHandler(grid_CellDoubleClick);
                grid.ColsMoved += new GridRangeMovedEventHandler(grid_ColsMoved);
                grid.ColWidthsChanged += new GridRowColSizeChangedEventHandler(grid_ColWidthsChanged);
                grid.PushButtonClick += new GridCellPushButtonClickEventHandler(grid_PushButtonClick);
                grid.RowsMoved += new GridRangeMovedEventHandler(grid_RowsMoved);
                grid.RowHeightsChanged += new GridRowColSizeChangedEventHandler(grid_RowHeightsChanged);
                grid.SelectionChanged += new GridSelectionChangedEventHandler(grid_SelectionChanged);
                // Both scroll bars share one handler. A change on either bar records the vertical
                // and horizontal positions together.
                grid.HScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);
                grid.VScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);
            }

        }

        /// <summary>
        /// Mirrors InitEventListener one to one. Removing a freshly built delegate works because
        /// delegates compare equal when they have the same target and method.
        /// </summary>
        public override void ReleaseEventListener()
        {
            if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
            {
                Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                grid.CurrentCellAcceptedChanges -= new CancelEventHandler(grid_CurrentCellAcceptedChanges);
                grid.CurrentCellEditingComplete -= new EventHandler(grid_CurrentCellEditingComplete);
                grid.CurrentCellMoved -= new GridCurrentCellMovedEventHandler(grid_CurrentCellMoved);
                grid.CurrentCellStartEditing -= new CancelEventHandler(grid_CurrentCellStartEditing);
                grid.CellClick -= new GridCellClickEventHandler(grid_CellClick);
                grid.CellDoubleClick -= new GridCellClickEventHandler(grid_CellDoubleClick);
                grid.ColsMoved -= new GridRangeMovedEventHandler(grid_ColsMoved);
                grid.ColWidthsChanged -= new GridRowColSizeChangedEventHandler(grid_ColWidthsChanged);
                grid.PushButtonClick -= new GridCellPushButtonClickEventHandler(grid_PushButtonClick);
                grid.RowsMoved -= new GridRangeMovedEventHandler(grid_RowsMoved);
                grid.RowHeightsChanged -= new GridRowColSizeChangedEventHandler(grid_RowHeightsChanged);
                grid.SelectionChanged -= new GridSelectionChangedEventHandler(grid_SelectionChanged);
                grid.HScrollBar.ValueChanged -= new EventHandler(ScrollBar_ValueChanged);
                grid.VScrollBar.ValueChanged -= new EventHandler(ScrollBar_ValueChanged);
            }
        }
        #region Recording support

        /// <summary>
        /// Records the accepted value of the current cell as a SetCellData step. The value is
        /// encoded so that SetCellData can turn it back into a cell value.
        /// </summary>
        void grid_CurrentCellAcceptedChanges(object sender, CancelEventArgs e)
        {
            Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
            // Avoid recursively doing button clicks with a user handler because of
            // this state. In some cases, e.g. when a DateTime cell is active and the user presses Esc, the OLE date time control
            // seems to cause this and record incorrect button click steps.
            if (grid.IsValidating)
                return;


            // The row and column come from the grid's current cell, not from the event arguments.
            int row = grid.CurrentCell.RowIndex;
            int col = grid.CurrentCell.ColIndex;
            string value = grid[row, col].CellValue.ToString();
            
            // Turns a checkbox value into a state word. For example, a CellValue equal to
            // CheckedValue, or the text "1", is recorded as "true". A value that matches none of
            // the three options keeps its raw text.
            if (grid[row, col].CellType == "CheckBox")
            {
                if (value == grid[row, col].CheckBoxOptions.CheckedValue || value == "1")
                    value = "true";
                else if (value == grid[row, col].CheckBoxOptions.UncheckedValue || value == "0")
                    value = "false";
                else if (value == grid[row, col].CheckBoxOptions.IndetermValue)
                    value = "indetermined";
            }

            // For these cell types the displayed FormattedText is recorded in place of the stored
            // value, so replay writes back what the user saw.
            if(grid[row, col].CellType == "Currency" || grid[row, col].CellType == "MaskEdit" ||
              grid[row, col].CellType == "OriginalTextBox")
            {
                value = grid[row, col].FormattedText;
            }
            else if(grid[row,col].CellType == "ComboBox")
            {
                // For combo boxes the selected list index is recorded, for example "2" for the
                // third item. SetCellData parses it back with int.Parse. If the renderer is not a
                // combo box renderer, value keeps the raw cell text.
                GridCurrentCell cell = grid.CurrentCell;
                GridComboBoxCellRenderer renderer = cell.Renderer as GridComboBoxCellRenderer;
                if(renderer != null)
                {
                    value = renderer.ListBoxPart.SelectedIndex.ToString();
                }
            }
            // The argument order (row, col, value) matches the parameters of SetCellData.
            base.RecordFunction("SetCellData", RecordingMode.REC_RM_DEFAULT, row,col,value);
        }

        /// <summary>
        /// Records the end of an edit with no arguments. Replay calls EndEdit on whatever cell is
        /// current at that time.
        /// </summary>
        void grid_CurrentCellEditingComplete(object sender, EventArgs e)
        {
            Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
            // Avoid recursively doing button clicks with a user handler because of
            // this state. In some cases, e.g. when a DateTime cell is active and the user presses Esc, the OLE date time control
            // seems to cause this and record incorrect button click steps.
            if (grid.IsValidating)
                return;


            base.RecordFunction("EndEdit", RecordingMode.REC_RM_DEFAULT);
        }

        /// <summary>
        /// Records moves of the current cell, except moves to row index 0. The grid != null test
        /// also covers a source control that is null.
        /// </summary>
        void grid_CurrentCellMoved(object sender, GridCurrentCellMovedEventArgs e)
        {
            Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
            if (grid != null && grid.CurrentCell.RowIndex != 0)
                base.RecordFunction("SetCurrentCell", RecordingMode.REC_RM_DEFAULT, grid.CurrentCell.RowIndex, grid.CurrentCell.ColIndex);
        }
        /// <summary>
        /// Records the start of an edit with no cell coordinates. Replay relies on an earlier
        /// SetCurrentCell step to put the right cell in focus.
        /// </summary>
        void grid_CurrentCellStartEditing(object sender, CancelEventArgs e)
        {
            base.RecordFunction("BeginEdit", RecordingMode.REC_RM_DEFAULT);
        }

        /// <summary>
        /// Records a single click with the button name. Any button other than left, right or middle
        /// records an empty name, and replaying that name clicks nothing.
        /// </summary>
        private void grid_CellClick(object sender, GridCellClickEventArgs e)
        {
            string button = "";
            if (e.MouseEventArgs.Button == MouseButtons.Left)
                button = "Left";
            else if (e.MouseEventArgs.Button == MouseButtons.Right)
                button = "Right";
            else if (e.MouseEventArgs.Button == MouseButtons.Middle)
                button = "Middle";
            
            // The event's RowIndex and ColIndex are recorded, not the current cell, so a click on
            // a cell that does not become current is still located.
            base.RecordFunction("CellClick", RecordingMode.REC_RM_DEFAULT, e.RowIndex, e.ColIndex, button);
        }

        /// <summary>
        /// No button is recorded here. CellDoubleClick replay always uses the left button.
        /// </summary>
        private void grid_CellDoubleClick(object sender, GridCellClickEventArgs e)
        {
            base.RecordFunction("CellDoubleClick", RecordingMode.REC_RM_DEFAULT, e.RowIndex, e.ColIndex);
        }
        /// <summary>
        /// From, Count and Target are recorded in the same order that MoveColumn passes them to
        /// Cols.MoveRange.
        /// </summary>
        void grid_ColsMoved(object sender, GridRangeMovedEventArgs e)
        {
            base.RecordFunction("MoveColumn", RecordingMode.REC_RM_DEFAULT, e.From, e.Count, e.Target);
        }
        /// <summary>
        /// Records the resized range together with the new width, which is read from the model
        /// after the change. The width is taken from column e.From only.
        /// </summary>
        void grid_ColWidthsChanged(object sender, GridRowColSizeChangedEventArgs e)
        {
            Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;          
            base.RecordFunction("ResizeColumn", RecordingMode.REC_RM_DEFAULT, e.From, e.To, grid.Model.ColWidths[e.From]);
        }
        /// <summary>
        /// Records the cell whose push button was clicked. PushButtonClick replays the step by
        /// raising the event directly, not by simulating a mouse click.
        /// </summary>
        void grid_PushButtonClick(object sender, GridCellPushButtonClickEventArgs e)
        {
            base.RecordFunction("PushButtonClick", RecordingMode.REC_RM_DEFAULT, e.RowIndex, e.ColIndex);
        }
        /// <summary>
        /// Same argument order as MoveColumn. It is replayed through Rows.MoveRange.
        /// </summary>
        void grid_RowsMoved(object sender, GridRangeMovedEventArgs e)
        {
            base.RecordFunction("MoveRow", RecordingMode.REC_RM_DEFAULT, e.From, e.Count, e.Target);
        }
        /// <summary>
        /// The height is read from row e.From after the change, and ResizeRow applies it to that
        /// row alone.
        /// </summary>
        void grid_RowHeightsChanged(object sender, GridRowColSizeChangedEventArgs e)
        {
            Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
            base.RecordFunction("ResizeRow", RecordingMode.REC_RM_DEFAULT, e.From, e.To,grid.Model.RowHeights[e.From]);
        }
        /// <summary>
        /// The range's string form is recorded ahead of its four bounds. SelectRange parses that
        /// string only to learn whether the range covers cells, columns or rows.
        /// </summary>
        void grid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // This event fires for many kind of actions you cannot record, e.g. inserting or removing rows
            // or clicking on column/row headers. So choose the reason here to find out if it's really something you can record
            if (e.Reason == GridSelectionReason.MouseSelection || e.Reason == GridSelectionReason.KeyboardSelection)
                base.RecordFunction("SelectRange", RecordingMode.REC_RM_DEFAULT, e.Range.ToString(), e.Range.Top, e.Range.Left, e.Range.Bottom, e.Range.Right);
        }
        /// <summary>
        /// Records the current position of both bars whichever one changed, so replay restores the
        /// full scroll state in one step.
        /// </summary>
        void ScrollBar_ValueChanged(object sender, EventArgs args)
        {
            Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
            base.RecordFunction("SetScrollPosition", RecordingMode.REC_RM_DEFAULT, grid.VScrollBar.Value, grid.HScrollBar.Value);
        }

        #endregion
        #region IGridControlReplay Members

        /// <summary>
        /// Replays a BeginEdit step on the current cell. Like every replay method here, it reports
        /// a failed step on any exception and does not throw.
        /// </summary>
        public void BeginEdit()
        {
            try
            {
                // int.MaxValue cast to uint gives 2147483647, the value every replay method passes
                // to PrepareForReplay.
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                    // A hidden grid is made visible before it is driven, as in every replay and
                    // query method in this class.
                    if (!grid.Visible)
                        grid.Visible = true;

                    grid.CurrentCell.BeginEdit();
                    // Giving the cell control focus after BeginEdit lets later keyboard or data
                    // steps reach the editor. Update forces a repaint before the step is reported.
                    grid.CurrentCell.HasControlFocus = true;
                    grid.Update();
                }

                base.ReplayReportStep("BeginEdit", EventStatus.EV_STATUS_PASS);
            }
            catch (Exception)
            {
                base.ReplayReportStep("BeginEdit", EventStatus.EVENT_STATUS_FAILED);
            }
        }

        /// <summary>
        /// Replays a click by simulating the mouse at the cell's client coordinates. row and col
        /// are objects and go through Convert.ToInt32, so both numbers and numeric strings are
        /// accepted.
        /// </summary>
        public void CellClick(object row, object col,string button)
        {

            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    int rowIndex = Convert.ToInt32(row);
                    int colIndex = Convert.ToInt32(col);
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                    if (!grid.Visible)
                        grid.Visible = true;
                    // ClientRowColToPoint maps the cell indexes to a point in grid client
                    // coordinates, which is where base.MouseClick sends the click.
                    Point p = grid.ViewLayout.ClientRowColToPoint(rowIndex, colIndex);
                    // The button name is compared after ToLower, so "Left" and "left" both match.
                    // Any other name clicks nothing.
                    if (button.ToLower()=="left")
                        base.MouseClick(p.X, p.Y, MOUSE_BUTTON.MOUSE_BTN_LEFT);
                    else if (button.ToLower() == "right")
                        base.MouseClick(p.X, p.Y, MOUSE_BUTTON.MOUSE_BTN_RIGHT);
                    else if (button.ToLower() == "middle")
                        base.MouseClick(p.X, p.Y, MOUSE_BUTTON.MOUSE_BTN_MIDDLE);
                }

                base.ReplayReportStep("CellClick", EventStatus.EV_STATUS_PASS, row, col);
            }
            catch (Exception)
            {
                base.ReplayReportStep("CellClick", EventStatus.EVENT_STATUS_FAILED, row, col, button);
            }
        }

        /// <summary>
        /// Replays a double click with the left button at the cell's client point, located the same
        /// way as in CellClick.
        /// </summary>
        public void CellDoubleClick(object row, object col)
        {

            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    int rowIndex = Convert.ToInt32(row);
                    int colIndex = Convert.ToInt32(col);
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                    if (!grid.Visible)
                        grid.Visible = true;
                    Point p = grid.ViewLayout.ClientRowColToPoint(rowIndex, colIndex);
                    base.MouseDblClick(p.X, p.Y, MOUSE_BUTTON.MOUSE_BTN_LEFT);
                }

                base.ReplayReportStep("CellDoubleClick", EventStatus.EV_STATUS_PASS, row, col);
            }
            catch (Exception)
            {
                base.ReplayReportStep("CellDoubleClick", EventStatus.EVENT_STATUS_FAILED, row, col);
            }
        }

        /// <summary>
        /// Ends the edit on whatever cell is current when the step runs.
        /// </summary>
        public void EndEdit()
        {
            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                    if (!grid.Visible)
                        grid.Visible = true;

                    grid.CurrentCell.EndEdit();
                }

                base.ReplayReportStep("EndEdit", EventStatus.EV_STATUS_PASS);
            }
            catch (Exception)
            {
                base.ReplayReportStep("EndEdit", EventStatus.EVENT_STATUS_FAILED);
            }
        }

        /// <summary>
        /// Replays a column move. All three arguments are converted with Convert.ToInt32 before
        /// they are passed to Cols.MoveRange as start, count and target.
        /// </summary>
        public void MoveColumn(object fromColumn, object count, object target)
        {
            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;

                    if (!grid.Visible)
                        grid.Visible = true;


                    int from = Convert.ToInt32(fromColumn);
                    int cnt = Convert.ToInt32(count);
                    int to = Convert.ToInt32(target);

                    grid.Cols.MoveRange(from,cnt,to);
                }

                base.ReplayReportStep("MoveColumn", EventStatus.EV_STATUS_PASS, fromColumn, count, target);
            }
            catch (Exception)
            {
                base.ReplayReportStep("MoveColumn", EventStatus.EVENT_STATUS_FAILED, fromColumn, count, target);
            }

        }



        /// <summary>
        /// The row counterpart of MoveColumn. Its parameters are already int, so no conversion is
        /// needed.
        /// </summary>
        public void MoveRow(int from, int count, int target)
        {
            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;

                    if (!grid.Visible)
                        grid.Visible = true;

                    grid.Rows.MoveRange(from, count, target);
                }

                base.ReplayReportStep("MoveRow", EventStatus.EV_STATUS_PASS , from, count, target);
            }
            catch (Exception)
            {
                base.ReplayReportStep("MoveRow", EventStatus.EVENT_STATUS_FAILED, from, count, target);
            }
        }

        /// <summary>
        /// Replays a push button click by raising the grid's PushButtonClick for the cell, not by
        /// clicking on screen.
        /// </summary>
        public void PushButtonClick(object row, object col)
        {

            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    int rowIndex = Convert.ToInt32(row);
                    int colIndex = Convert.ToInt32(col);
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                    if (!grid.Visible)
                        grid.Visible = true;

                    grid.RaisePushButtonClick(rowIndex, colIndex);
                }

                base.ReplayReportStep("PushButtonClick", EventStatus.EV_STATUS_PASS, row, col);
            }
            catch (Exception)
            {
                base.ReplayReportStep("PushButtonClick", EventStatus.EVENT_STATUS_FAILED, row, col);
            }
        }

        /// <summary>
        /// Sets the width of the column at fromColumn directly in the model. to is used only in the
        /// step report.
        /// </summary>
        public void ResizeColumn(object fromColumn, int to, int width)
        {
            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                    if (!grid.Visible)
                        grid.Visible = true;
                    int colIndex = Convert.ToInt32(fromColumn);
                    grid.Model.ColWidths[colIndex] = width;
                }

                base.ReplayReportStep("ResizeColumn", EventStatus.EV_STATUS_PASS, fromColumn, to, width);
            }
            catch (Exception)
            {
                base.ReplayReportStep("ResizeColumn", EventStatus.EVENT_STATUS_FAILED, fromColumn, to, width);
            }
 
        }

        /// <summary>
        /// Sets the height of row fromRow directly in the model. to is used only in the step
        /// report.
        /// </summary>
        public void ResizeRow(int fromRow, int to, int height)
        {
            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                    if (!grid.Visible)
                        grid.Visible = true;

                    grid.Model.RowHeights[fromRow] = height;
                }

                base.ReplayReportStep("ResizeRow", EventStatus.EV_STATUS_PASS, fromRow, to, height);
            }
            catch (Exception)
            {
                base.ReplayReportStep("ResizeRow", EventStatus.EVENT_STATUS_FAILED, fromRow, to, height);
            }
        }

        /// <summary>
        /// Replays a selection. Existing selections are cleared first, so only the replayed range
        /// stays selected.
        /// </summary>
        public void SelectRange(string range, int top, int left, int bottom, int right)
        {
            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                    if (!grid.Visible)
                        grid.Visible = true;
                    grid.Selections.Clear();
                    // The recorded range string decides the kind of range, and the numeric bounds
                    // decide its extent. For example, a Cols range uses only left and right. Any
                    // other range type leaves the selection empty after Clear.
                    GridRangeInfo info = GridRangeInfo.Parse(range);
                    if (info.RangeType == Syncfusion.Windows.Forms.Grid.GridRangeInfoType.Cells)
                    grid.Selections.SelectRange(GridRangeInfo.Cells(top,left,bottom,right), true);
                    else if (info.RangeType == Syncfusion.Windows.Forms.Grid.GridRangeInfoType.Cols)
                        grid.Selections.SelectRange(GridRangeInfo.Cols(left, right), true);
                    else if (info.RangeType == Syncfusion.Windows.Forms.Grid.GridRangeInfoType.Rows)
                        grid.Selections.SelectRange(GridRangeInfo.Rows(top,bottom), true);
                }

                base.ReplayReportStep("SelectRange", EventStatus.EV_STATUS_PASS, range,top,left,bottom,right);
            }
            catch (Exception)
            {
                base.ReplayReportStep("SelectRange", EventStatus.EVENT_STATUS_FAILED, range, top, left, bottom, right);
            }
        }

        /// <summary>
        /// Replays a cell value, turning the encodings made by grid_CurrentCellAcceptedChanges back
        /// into real values.
        /// </summary>
        public void SetCellData(object row, object col, string str)
        {

            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;

                    int colIndex = Convert.ToInt32(col);
                    int rowIndex = Convert.ToInt32(row);

                    if (!grid.Visible)
                        grid.Visible = true;

                    // Maps "true", "false" and "indetermined" back to the cell's own
                    // CheckBoxOptions values. Any other string leaves a checkbox cell unchanged.
                    if (grid[rowIndex, colIndex].CellType == "CheckBox")
                    {
                        if (str == "true")
                            grid[rowIndex, colIndex].CellValue = grid[rowIndex, colIndex].CheckBoxOptions.CheckedValue;
                        else if (str == "false")
                            grid[rowIndex, colIndex].CellValue = grid[rowIndex, colIndex].CheckBoxOptions.UncheckedValue;
                        else if (str == "indetermined")
                            grid[rowIndex, colIndex].CellValue = grid[rowIndex, colIndex].CheckBoxOptions.IndetermValue; 
                    }

                    else if (grid[rowIndex, colIndex].CellType == "ComboBox")
                    {
                        // The stored string must be an integer index. int.Parse throws on anything
                        // else, and the exception is caught below and reported as a failed step.
                        int index = int.Parse(str);
                        // The cell is made current first, so its own list is the one read below.
                        grid.CurrentCell.MoveTo(rowIndex, colIndex);
                        // The renderer is read from the current cell, which MoveTo has just made
                        // the target cell. If it is not a combo box renderer, the value is left
                        // unchanged.
                        GridCurrentCell cell = grid.CurrentCell;
                        GridComboBoxCellRenderer renderer = cell.Renderer as GridComboBoxCellRenderer;
                        if (renderer != null)
                        {
                            // The parsed index picks the item from the renderer's list. For
                            // example, "2" stores the third item. An index outside the list
                            // throws, and the step is reported as failed.
                            grid[rowIndex, colIndex].CellValue = renderer.ListBoxPart.Items[index];
                        }
                    }

                    else
                        grid[rowIndex, colIndex].CellValue = str;
                   }

                base.ReplayReportStep("SetCellData", EventStatus.EV_STATUS_PASS, row, col, str);
            }
            catch (Exception)
            {
                base.ReplayReportStep("SetCellData", EventStatus.EVENT_STATUS_FAILED, row, col, str);
            }
        }

        /// <summary>
        /// Replays a current-cell move with MoveTo, using indexes converted from object arguments.
        /// </summary>
        public void SetCurrentCell(object row, object col)
        {
            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    int colIndex = Convert.ToInt32(col);
                    int rowIndex = Convert.ToInt32(row);
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                    if (!grid.Visible)
                        grid.Visible = true;

                    grid.CurrentCell.MoveTo(rowIndex, colIndex);
                        
                    base.ReplayReportStep("SetCurrentCell", EventStatus.EV_STATUS_PASS, row, col);
                }
            }
            catch (Exception)
            {
                base.ReplayReportStep("SetCurrentCell", EventStatus.EVENT_STATUS_FAILED, row, col);
            }
        }

        /// <summary>
        /// Replays both scroll positions, setting the vertical bar before the horizontal one.
        /// </summary>
        public void SetScrollPosition(int vScrollPosition, int hScrollPosition)
        {

            try
            {
                base.PrepareForReplay((uint)int.MaxValue);
               
                if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                {
                    Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                    if (!grid.Visible)
                        grid.Visible = true;

                    grid.VScrollBar.Value = vScrollPosition;
                    grid.HScrollBar.Value = hScrollPosition;
                }

                base.ReplayReportStep("SetScrollPosition", EventStatus.EV_STATUS_PASS, vScrollPosition, hScrollPosition);
            }
            catch (Exception)
            {
                base.ReplayReportStep("SetScrollPosition", EventStatus.EVENT_STATUS_FAILED, vScrollPosition, hScrollPosition);
            }
 
        }

        #endregion


        #region IGridControlReplay Members

        /// <summary>
        /// Returns the grid's ColCount, or 0 when the source control is not a grid. It has no try
        /// block, so exceptions reach the caller.
        /// </summary>
        public int GetColumnCount()
        {
            int count=0;
            if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
            {
                Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                if (!grid.Visible)
                    grid.Visible = true;
                count= grid.ColCount;
            }
            return count;
        }

        /// <summary>
        /// Reports whether a cell is a formula cell. The out strings are set to empty first, so
        /// every path leaves them assigned. A formula cell gives the model's Text as formula and
        /// its FormattedText as computedValue.
        /// </summary>
        public bool IsFormulaCell(int row, int col,out string formula,out string computedValue)
        {
            formula = computedValue = "";
            if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
            {
                Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                if (!grid.Visible)
                    grid.Visible = true;

                if (grid[row, col].CellType == "FormulaCell")
                {
                    formula = grid.Model[row, col].Text;
                    computedValue = grid.Model[row, col].FormattedText;
                    return true;
                }
                else
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Returns the raw CellValue without the encodings used in recording. If the source control
        /// is not a grid, it returns a boxed integer 0.
        /// </summary>
        public object GetCellData(object row, object col)
        {
            object cellData = 0;
            if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
            {
                int rowIndex = Convert.ToInt32(row);
                int colIndex = Convert.ToInt32(col);
                Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                if (!grid.Visible)
                    grid.Visible = true;

                cellData = grid[rowIndex, colIndex].CellValue;
            }
            return cellData;
        }

        /// <summary>
        /// Returns RowCount, or 0 when the source control is not a grid. Like GetColumnCount, it
        /// can make a hidden grid visible as a side effect.
        /// </summary>
        public int GetRowCount()
        {
            int count=0;
            if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
            {
                Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;
                if (!grid.Visible)
                    grid.Visible = true;
                count = grid.RowCount;
            }
            return count;
        }

        #endregion

        #region IGridControlReplay Members
        /// <summary>
        /// Inserts count columns at insertAt through Cols.InsertRange and reports the step. No
        /// event handled in this class records this step.
        /// </summary>
        public void InsertColumn(int insertAt, int count)
        {
                    try
                    {
                        base.PrepareForReplay((uint)int.MaxValue);

                        if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                        {
                            Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;

                            if (!grid.Visible)
                                grid.Visible = true;
                            grid.Cols.InsertRange(insertAt, count);
                        }

                        base.ReplayReportStep("InsertColumn", EventStatus.EV_STATUS_PASS, insertAt, count);
                    }
                    catch (Exception)
                    {
                        base.ReplayReportStep("InsertColumn", EventStatus.EVENT_STATUS_FAILED, insertAt, count);
                    }
        }

        /// <summary>
        /// The row counterpart of InsertColumn, using Rows.InsertRange.
        /// </summary>
        public void InsertRow(int insertAt, int count)
        {
                    try
                    {
                        base.PrepareForReplay((uint)int.MaxValue);

                        if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                        {
                            Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;

                            if (!grid.Visible)
                                grid.Visible = true;

                            grid.Rows.InsertRange(insertAt, count);
                        }

                        base.ReplayReportStep("InsertRow", EventStatus.EV_STATUS_PASS, insertAt, count);
                    }
                    catch (Exception)
                    {
                        base.ReplayReportStep("InsertRow", EventStatus.EVENT_STATUS_FAILED, insertAt, count);
                    }
       }

        /// <summary>
        /// Passes from and to unchanged to Cols.RemoveRange, and reports the same two values.
        /// </summary>
        public void RemoveColumn(int from, int to)
        {
                    try
                    {
                        base.PrepareForReplay((uint)int.MaxValue);

                        if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                        {
                            Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;

                            if (!grid.Visible)
                                grid.Visible = true;

                            grid.Cols.RemoveRange(from, to);
                        }

                        base.ReplayReportStep("RemoveColumn", EventStatus.EV_STATUS_PASS, from, to);
                    }
                    catch (Exception)
                    {
                        base.ReplayReportStep("RemoveColumn", EventStatus.EVENT_STATUS_FAILED, from, to);
                    }
       }

        /// <summary>
        /// Passes from and to unchanged to Rows.RemoveRange, in the same way as RemoveColumn.
        /// </summary>
        public void RemoveRow(int from, int to)
        {
                    try
                    {
                        base.PrepareForReplay((uint)int.MaxValue);

                        if (base.SourceControl is Syncfusion.Windows.Forms.Grid.GridControl)
                        {
                            Syncfusion.Windows.Forms.Grid.GridControl grid = (Syncfusion.Windows.Forms.Grid.GridControl)base.SourceControl;

                            if (!grid.Visible)
                                grid.Visible = true;

                            grid.Rows.RemoveRange(from, to);
                        }

                        base.ReplayReportStep("RemoveRow", EventStatus.EV_STATUS_PASS, from, to);
                    }
                    catch (Exception)
                    {
                        base.ReplayReportStep("RemoveRow", EventStatus.EVENT_STATUS_FAILED, from, to);
                    }
         }
        #endregion


    }
}
