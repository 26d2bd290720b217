/*
 * Records user actions on a data-bound grid as named steps and replays those steps against the
 * same kind of grid. InitEventListener subscribes handlers to grid, model and scroll bar events.
 * Each handler turns one event into a RecordFunction call whose name and arguments match a public
 * replay method here, such as SetCellData or SortColumn. The replay methods call PrepareForReplay,
 * make the grid visible, apply the action through the grid's API or a synthesized mouse action,
 * and report the step through ReplayReportStep. ReleaseEventListener removes the same handlers, so
 * calls to it should pair with InitEventListener; two Init calls without a Release attach each
 * handler twice and record every event twice.
 */
namespace Syncfusion.TestStudio.Grid
{
using System;
using System.Windows.Forms;
using Mercury.QTP.CustomServer;
using Syncfusion.Windows.Forms.Grid;
using System.ComponentModel;
using Syncfusion.Windows.Forms;
using BoundGrid = Syncfusion.Windows.Forms.Grid.GridDataBoundGrid;

/// <summary>
/// Custom server for the bound grid. The base class supplies SourceControl, RecordFunction,
/// PrepareForReplay and ReplayReportStep. The event handlers cast SourceControl without a type
/// check, because they are only attached after InitEventListener has found that type.
/// </summary>
public class GridDataBoundGrid : CustomServerBase, IGridDataBoundGridReplay
{
	public GridDataBoundGrid()
	{
	}		
		
	public override WND_MsgFilter GetWndMessageFilter()
	{
		return WND_MsgFilter.WND_MSGS;
	}

	/// <summary>
	/// Attaches handlers only when SourceControl is the bound grid type; for any other control
	/// nothing is subscribed and nothing is recorded.
	/// </summary>
	public override void InitEventListener()
	{
		if( SourceControl is BoundGrid )
		{
			BoundGrid gridGDBG = (BoundGrid) SourceControl;
				
			gridGDBG.CurrentCellAcceptedChanges += new CancelEventHandler( gridGDBG_CurrentCellAcceptedChanges);
			gridGDBG.CurrentCellMoved += new GridCurrentCellMovedEventHandler( gridGDBG_CurrentCellMoved);
			gridGDBG.CurrentCellStartEditing += new CancelEventHandler( gridGDBG_CurrentCellStartEditing);
			gridGDBG.CurrentCellEditingComplete += new EventHandler( gridGDBG_CurrentCellEditingComplete);
			
			gridGDBG.CellClick += new GridCellClickEventHandler(gridGDBG_CellClick);
			gridGDBG.CellDoubleClick += new GridCellClickEventHandler(gridGDBG_CellDoubleClick);

			// Column moves, size changes and selection changes are raised by the grid's Model, not
			// by the control itself.
			gridGDBG.Model.ColsMoved += new GridRangeMovedEventHandler( Model_ColsMoved);
			gridGDBG.Model.ColWidthsChanged += new GridRowColSizeChangedEventHandler( Model_ColWidthsChanged);
			gridGDBG.Model.RowHeightsChanged += new GridRowColSizeChangedEventHandler( Model_RowHeightsChanged);
			gridGDBG.Model.SelectionChanged += new GridSelectionChangedEventHandler( Model_SelectionChanged);
				
			gridGDBG.PushButtonClick += new GridCellPushButtonClickEventHandler( gridGDBG_PushButtonClick);
			gridGDBG.RowCollapsed += new GridRowEventHandler( gridGDBG_RowCollapsed);
			gridGDBG.RowExpanded += new GridRowEventHandler( gridGDBG_RowExpanded);
			gridGDBG.RowsDeleted += new GridRowRangeEventHandler( gridGDBG_RowsDeleted);
				
			// Both scroll bars share one handler, which records both positions together.
			gridGDBG.HScrollBar.ValueChanged += new EventHandler( GDBGScrollBar_ValueChanged);
			gridGDBG.VScrollBar.ValueChanged += new EventHandler( GDBGScrollBar_ValueChanged);				
		}
	}
		
	/// <summary>
	/// Each removal builds a new delegate for the same method on this instance, and delegate
	/// equality makes that remove the handler attached in InitEventListener. This list must stay in
	/// step with InitEventListener, or a handler stays attached after release.
	/// </summary>
	public override void ReleaseEventListener()
	{
		if( SourceControl is BoundGrid )
		{
			BoundGrid gridGDBG = (BoundGrid) SourceControl;

			gridGDBG.CurrentCellAcceptedChanges -= new CancelEventHandler( gridGDBG_CurrentCellAcceptedChanges);
			gridGDBG.CurrentCellMoved -= new GridCurrentCellMovedEventHandler( gridGDBG_CurrentCellMoved);
			gridGDBG.CurrentCellStartEditing -= new CancelEventHandler( gridGDBG_CurrentCellStartEditing);
			gridGDBG.CurrentCellEditingComplete -= new EventHandler( gridGDBG_CurrentCellEditingComplete);
	
			gridGDBG.CellClick -= new GridCellClickEventHandler(gridGDBG_CellClick);
			gridGDBG.CellDoubleClick -= new GridCellClickEventHandler(gridGDBG_CellDoubleClick);

			gridGDBG.Model.ColsMoved -= new GridRangeMovedEventHandler( Model_ColsMoved);
			gridGDBG.Model.ColWidthsChanged -= new GridRowColSizeChangedEventHandler( Model_ColWidthsChanged);
			gridGDBG.Model.RowHeightsChanged -= new GridRowColSizeChangedEventHandler( Model_RowHeightsChanged);
			gridGDBG.Model.SelectionChanged -= new GridSelectionChangedEventHandler( Model_SelectionChanged);
				
			gridGDBG.PushButtonClick -= new GridCellPushButtonClickEventHandler( gridGDBG_PushButtonClick);
			gridGDBG.RowCollapsed -= new GridRowEventHandler( gridGDBG_RowCollapsed);
			gridGDBG.RowExpanded -= new GridRowEventHandler( gridGDBG_RowExpanded);
			gridGDBG.RowsDeleted -= new GridRowRangeEventHandler( gridGDBG_RowsDeleted);
				
			gridGDBG.HScrollBar.ValueChanged -= new EventHandler( GDBGScrollBar_ValueChanged);
			gridGDBG.VScrollBar.ValueChanged -= new EventHandler( GDBGScrollBar_ValueChanged);			
		}
	}

	/// <summary>
	/// Records the accepted value of the current cell as a SetCellData step, translated into the
	/// form SetCellData reads back. Nothing is recorded while the grid is validating.
	/// </summary>
	private void gridGDBG_CurrentCellAcceptedChanges(object sender, System.ComponentModel.CancelEventArgs e)
	{
		BoundGrid gridGDBG = (BoundGrid) SourceControl;
		if (gridGDBG.IsValidating == true) return;
			
		int row,col;
		string str = "";
			
		row = gridGDBG.CurrentCell.RowIndex;
		col = gridGDBG.CurrentCell.ColIndex;
		str = gridGDBG.Model[row,col].CellValue.ToString();
			
		if( gridGDBG.Model[row,col].CellType == "CheckBox")
		{
			// Example: for a check box whose CheckedValue is "Yes", a value of "Yes" or "1"
			// records "true". A value matching none of the three options is recorded unchanged.
			if( (str == gridGDBG.Model[row,col].CheckBoxOptions.CheckedValue) || (str == "1"))
				str = "true";
			else if( (str == gridGDBG.Model[row,col].CheckBoxOptions.UncheckedValue) || (str == "0"))
				str = "false";
			else if( str == gridGDBG.Model[row,col].CheckBoxOptions.IndetermValue)
				str = "indetermined";
		}
	
		// For these cell types the formatted text is recorded in place of the raw value.
		if( ( gridGDBG.Model[row,col].CellType == "Currency") || ( gridGDBG.Model[row,col].CellType == "MaskEdit") || ( gridGDBG.Model[row,col].CellType == "OriginalTextBox"))
		{
			str = gridGDBG.Model[row,col].FormattedText;
		}
		else if( gridGDBG.Model[row,col].CellType == "ComboBox")
		{
			GridCurrentCell curCell = gridGDBG.CurrentCell;
			// The list part of the current cell's renderer gives the selected index, so choosing
			// the third item records "2". If the renderer is not a combo renderer, the raw value
			// string is kept.
			GridComboBoxCellRenderer combo = curCell.Renderer as GridComboBoxCellRenderer;
			if( combo != null)
			{
				str = combo.ListBoxPart.SelectedIndex.ToString();
			}
		}
		// Cell types not handled above are recorded with their raw value, which SetCellData
		// writes back as given.
		RecordFunction("SetCellData", RecordingMode.RECORD_SEND_LINE, row, col, str);
	}

	/// <summary>
	/// Records EndEdit, with the same validating guard as the accepted-changes handler.
	/// </summary>
	private void gridGDBG_CurrentCellEditingComplete(object sender, System.EventArgs e)
	{
		BoundGrid gridGDBG = (BoundGrid) SourceControl;
		if (gridGDBG.IsValidating == true) return;
			

		RecordFunction("EndEdit", RecordingMode.RECORD_SEND_LINE);
	}

	/// <summary>
	/// The position is read from the grid's current cell, not from the event arguments, and
	/// recorded as a SetCurrentCell step.
	/// </summary>
	private void gridGDBG_CurrentCellMoved(object sender, GridCurrentCellMovedEventArgs e)
	{
		BoundGrid gridGDBG = (BoundGrid) SourceControl;
			
		int row,col;
			
		row = gridGDBG.CurrentCell.RowIndex;
		col = gridGDBG.CurrentCell.ColIndex;

		RecordFunction("SetCurrentCell", RecordingMode.RECORD_SEND_LINE, row, col);
	}

	/// <summary>
	/// Records BeginEdit with no validating check, and e.Cancel is left untouched so editing goes
	/// ahead.
	/// </summary>
	private void gridGDBG_CurrentCellStartEditing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		RecordFunction("BeginEdit", RecordingMode.RECORD_SEND_LINE);
	}
	
	/// <summary>
	/// A click on row 0 in a column whose index is greater than Model.Rows.HeaderCount, on a grid
	/// that sorts on single click, is recorded as SortColumn instead of CellClick. Example: with a
	/// HeaderCount of 0, a click at row 0, column 1 records SortColumn(1, "SingleClick"), while
	/// column 0 records a CellClick.
	/// </summary>
	private void gridGDBG_CellClick(object sender, GridCellClickEventArgs e)
	{
		BoundGrid gridGDBG = (BoundGrid) SourceControl;
	
		string button = "";
		if( (e.RowIndex == 0) && (e.ColIndex > gridGDBG.Model.Rows.HeaderCount) && (gridGDBG.SortBehavior == GridSortBehavior.SingleClick))
		{
			RecordFunction("SortColumn", RecordingMode.RECORD_SEND_LINE, e.ColIndex, "SingleClick");
		}
		else
		{
			// A button other than left, right or middle leaves the name empty; replaying such a
			// CellClick sends no click but still reports a general step.
			if( e.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
				button = "Left";
			else if( e.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
				button = "Right";
			else if( e.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Middle)
				button = "Middle";

			RecordFunction("CellClick", RecordingMode.RECORD_SEND_LINE, e.RowIndex, e.ColIndex, button);
		}
	}
	
	/// <summary>
	/// Same split as the single-click handler, keyed on the DoubleClick sort behavior. The mouse
	/// button is not recorded, and replay always double-clicks with the left button.
	/// </summary>
	private void gridGDBG_CellDoubleClick(object sender, GridCellClickEventArgs e)
	{
		BoundGrid gridGDBG = (BoundGrid) SourceControl;

		if( (e.RowIndex == 0) && (e.ColIndex > gridGDBG.Model.Rows.HeaderCount) && (gridGDBG.SortBehavior == GridSortBehavior.DoubleClick))
		{
			RecordFunction("SortColumn", RecordingMode.RECORD_SEND_LINE, e.ColIndex, "DoubleClick");
		}
		else
		{
			RecordFunction("CellDoubleClick", RecordingMode.RECORD_SEND_LINE, e.RowIndex, e.ColIndex);
		}
	}
	
	private void Model_ColsMoved(object sender, GridRangeMovedEventArgs e)
	{
		// From, Count and Target are recorded in the order MoveColumn passes them to
		// Cols.MoveRange.
		RecordFunction("MoveColumn", RecordingMode.RECORD_SEND_LINE, e.From, e.Count, e.Target);
	}
	
	private void Model_ColWidthsChanged(object sender, GridRowColSizeChangedEventArgs e)
	{
		BoundGrid gridGDBG = (BoundGrid) SourceControl;
		// Only the new width of the first column in the changed range is recorded, and
		// ResizeColumn applies it to that one column. Example: resizing columns 2 to 4 records the
		// width of column 2.
		RecordFunction("ResizeColumn", RecordingMode.RECORD_SEND_LINE, e.From, e.To, gridGDBG.Model.ColWidths[e.From]);
	}
	
	private void Model_RowHeightsChanged(object sender, GridRowColSizeChangedEventArgs e)
	{
		BoundGrid gridGDBG = (BoundGrid) SourceControl;
		// Only the new height of the first row in the changed range is recorded, and ResizeRow
		// applies it to that one row.
		RecordFunction("ResizeRow", RecordingMode.RECORD_SEND_LINE, e.From, e.To, gridGDBG.Model.RowHeights[e.From]);
	}

	private void Model_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
	{
		// Only selections caused by a move or a cell click are recorded. The range string is
		// recorded along with its four bounds; replay uses the string to pick the range kind and
		// the integers as the bounds.
		if( (e.Reason == GridSelectionReason.Move) || (e.Reason == GridSelectionReason.ClickCell))
		{
			RecordFunction("SelectRange", RecordingMode.RECORD_SEND_LINE, e.Range.ToString(), e.Range.Top, e.Range.Left, e.Range.Bottom, e.Range.Right);
		}
	}
	
	private void gridGDBG_PushButtonClick(object sender, GridCellPushButtonClickEventArgs e)
	{
		RecordFunction("PushButtonClick", RecordingMode.RECORD_SEND_LINE, e.RowIndex, e.ColIndex);
	}

	private void gridGDBG_RowCollapsed(object sender, GridRowEventArgs e)
	{
		RecordFunction("CollapseRow", RecordingMode.RECORD_SEND_LINE, e.RowIndex);
	}
	
	private void gridGDBG_RowExpanded(object sender, GridRowEventArgs e)
	{
		RecordFunction("ExpandRow", RecordingMode.RECORD_SEND_LINE, e.RowIndex);
	}
	
	private void gridGDBG_RowsDeleted(object sender, GridRowRangeEventArgs e)
	{
		// From and To are recorded for DeleteRow, which passes them to DeleteRecordsAtRowIndex.
		RecordFunction("DeleteRow", RecordingMode.RECORD_SEND_LINE, e.From, e.To);
	}
	
	/// <summary>
	/// Fires for either bar, and always records the vertical value first, matching
	/// SetScrollPosition's parameter order.
	/// </summary>
	private void GDBGScrollBar_ValueChanged(object sender, EventArgs e)
	{
		BoundGrid gridGDBG = (BoundGrid) SourceControl;
		RecordFunction("SetScrollPosition", RecordingMode.RECORD_SEND_LINE, gridGDBG.VScrollBar.Value, gridGDBG.HScrollBar.Value);
	}

	/// <summary>
	/// Focuses the grid, puts the current cell into edit mode, gives the cell's editing control
	/// focus, then forces a repaint with Update. A step is reported only when an exception is
	/// caught.
	/// </summary>
	public void BeginEdit()
	{
		try
		{
			PrepareForReplay();
			if (SourceControl is BoundGrid )
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				gridGDBG.Focus();
				gridGDBG.CurrentCell.BeginEdit();
				gridGDBG.CurrentCell.HasControlFocus = true;
					
				gridGDBG.Update();
			}
		}
		catch(Exception)
		{
			// Replay errors are reported as a failed step and not thrown again.
			ReplayReportStep("BeginEdit", EventStatus.EVENTSTATUS_FAIL);
		}
	}
		
	/// <summary>
	/// Row and column arrive as objects and are converted with Convert.ToInt32; a value that cannot
	/// convert throws and is reported as a failed step. The button name is compared without regard
	/// to case, so "Left" and "LEFT" act alike.
	/// </summary>
	public void CellClick(Object row, Object col, string button)
	{
		try 
		{
			PrepareForReplay();
			if( SourceControl is BoundGrid)
			{
				int iRow = Convert.ToInt32(row);
				int iCol = Convert.ToInt32(col);
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				// ClientRowColToPoint maps the cell to a point in the grid's client area using the
				// layout at replay time, and that point is where the click is sent.
				System.Drawing.Point p = gridGDBG.ViewLayout.ClientRowColToPoint(iRow,iCol);
				if( button.ToLower() == "left")
					MouseClick(p.X,p.Y, MOUSE_BUTTON.LEFT_MOUSE_BUTTON);
				else if( button.ToLower() == "right")
					MouseClick(p.X,p.Y, MOUSE_BUTTON.RIGHT_MOUSE_BUTTON);
				else if( button.ToLower() == "middle")
					MouseClick(p.X,p.Y, MOUSE_BUTTON.MIDDLE_MOUSE_BUTTON);
			}
			ReplayReportStep("CellClick", EventStatus.EVENTSTATUS_GENERAL, row, col, button);
		}
		catch(Exception)
		{
			ReplayReportStep("CellClick", EventStatus.EVENTSTATUS_FAIL, row, col, button);
		}
	}
	
	/// <summary>
	/// Always double-clicks with the left button at the cell's client point.
	/// </summary>
	public void CellDoubleClick(Object row, Object col)
	{
		try 
		{
			PrepareForReplay();
			if( SourceControl is BoundGrid)
			{
				int iRow = Convert.ToInt32(row);
				int iCol = Convert.ToInt32(col);
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				System.Drawing.Point p = gridGDBG.ViewLayout.ClientRowColToPoint(iRow,iCol);
				MouseDblClick(p.X,p.Y, MOUSE_BUTTON.LEFT_MOUSE_BUTTON);
			}
			ReplayReportStep("CellDoubleClick", EventStatus.EVENTSTATUS_GENERAL, row, col);
		}
		catch(Exception)
		{
			ReplayReportStep("CellDoubleClick", EventStatus.EVENTSTATUS_FAIL, row, col);
		}
	}
	
	/// <summary>
	/// Applies the recorded row index through CollapseAtRowIndex.
	/// </summary>
	public void CollapseRow(int rowIndex)
	{
		try
		{
			PrepareForReplay();
			if (SourceControl is BoundGrid )
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				gridGDBG.CollapseAtRowIndex(rowIndex);
			}
			ReplayReportStep("CollapseRow", EventStatus.EVENTSTATUS_GENERAL, rowIndex);
		}
		catch(Exception)
		{
			ReplayReportStep("CollapseRow", EventStatus.EVENTSTATUS_FAIL, rowIndex);
		}
	}

	/// <summary>
	/// Deletes the records for the recorded From..To row range through DeleteRecordsAtRowIndex.
	/// </summary>
	public void DeleteRow(int from, int to)
	{
		try
		{
			PrepareForReplay();
			if (SourceControl is BoundGrid )
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				gridGDBG.DeleteRecordsAtRowIndex(from,to);
			}
			ReplayReportStep("DeleteRow", EventStatus.EVENTSTATUS_GENERAL,from,to);
		}
		catch(Exception)
		{
			ReplayReportStep("DeleteRow", EventStatus.EVENTSTATUS_FAIL, from, to);
		}
	}
	
	/// <summary>
	/// The grid is focused before the current cell's edit is ended.
	/// </summary>
	public void EndEdit()
	{
		try
		{
			PrepareForReplay();
			if (SourceControl is BoundGrid )
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				gridGDBG.Focus();
				gridGDBG.CurrentCell.EndEdit();
			}
			ReplayReportStep("EndEdit", EventStatus.EVENTSTATUS_GENERAL);
		}
		catch(Exception)
		{
			ReplayReportStep("EndEdit", EventStatus.EVENTSTATUS_FAIL);
		}
	}

	public void ExpandRow(int rowIndex)
	{
		try
		{
			PrepareForReplay();
			if (SourceControl is BoundGrid )
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				gridGDBG.ExpandAtRowIndex(rowIndex);
			}
			ReplayReportStep("ExpandRow", EventStatus.EVENTSTATUS_GENERAL, rowIndex);
		}
		catch(Exception)
		{
			ReplayReportStep("ExpandRow", EventStatus.EVENTSTATUS_FAIL, rowIndex);
		}
	}
	
	/// <summary>
	/// All three arguments are converted to integers before Cols.MoveRange; a conversion or move
	/// that throws is reported as failed.
	/// </summary>
	public void MoveColumn(Object fromColumn, Object count, Object target)
	{
		try
		{
			PrepareForReplay();
			if( SourceControl is BoundGrid)
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				int from = Convert.ToInt32(fromColumn);
				int cnt = Convert.ToInt32(count);
				int tgt = Convert.ToInt32(target);
				gridGDBG.Model.Cols.MoveRange(from,cnt,tgt);
			}
			ReplayReportStep("MoveColumn", EventStatus.EVENTSTATUS_GENERAL, fromColumn, count, target);
		}
		catch(Exception)
		{
			ReplayReportStep("MoveColumn", EventStatus.EVENTSTATUS_FAIL, fromColumn, count, target);
		}
	}

	/// <summary>
	/// Raises the push button event directly, so the grid's handlers run without any mouse input
	/// being sent.
	/// </summary>
	public void PushButtonClick(Object row, Object col)
	{
		try
		{
			PrepareForReplay();
			if (SourceControl is BoundGrid )
			{
				int iRow,iCol;
				iRow = Convert.ToInt32(row);
				iCol = Convert.ToInt32(col);
	
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
					
				gridGDBG.RaisePushButtonClick(iRow,iCol);
			}
			ReplayReportStep("PushButtonClick", EventStatus.EVENTSTATUS_GENERAL, row, col);
		}
		catch(Exception)
		{
			ReplayReportStep("PushButtonClick", EventStatus.EVENTSTATUS_FAIL, row, col);
		}
	}
	
	/// <summary>
	/// Sets the width of the single column fromColumn to width.
	/// </summary>
	public void ResizeColumn(Object fromColumn, int to, int width)
	{
		try
		{
			PrepareForReplay();
			if (SourceControl is BoundGrid )
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				int iFrom = Convert.ToInt32(fromColumn);
				gridGDBG.Model.ColWidths[iFrom] = width;
			}
			ReplayReportStep("ResizeColumn", EventStatus.EVENTSTATUS_GENERAL, fromColumn, to, width);
		}
		catch(Exception)
		{
			ReplayReportStep("ResizeColumn", EventStatus.EVENTSTATUS_FAIL, fromColumn, to, width);
		}
	}

	/// <summary>
	/// Sets the height of the single row fromRow to height.
	/// </summary>
	public void ResizeRow(int fromRow, int to, int height)
	{
		try
		{
			PrepareForReplay();
			if (SourceControl is BoundGrid )
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				gridGDBG.Model.RowHeights[fromRow] = height;
			}
			ReplayReportStep("ResizeRow", EventStatus.EVENTSTATUS_GENERAL, fromRow, to, height);
		}
		catch(Exception)
		{
			ReplayReportStep("ResizeRow", EventStatus.EVENTSTATUS_FAIL, fromRow, to, height);
		}
	}
	
	/// <summary>
	/// Existing selections are cleared first, so only the replayed range stays selected. The parsed
	/// string only decides the kind of range; the bounds come from the integer arguments. Any range
	/// kind other than Cells, Cols or Rows leaves the selection empty.
	/// </summary>
	public void SelectRange(string range, int top, int left, int bottom, int right)
	{
		try
		{
			PrepareForReplay();
			if(SourceControl is BoundGrid)
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				gridGDBG.Selections.Clear();
				GridRangeInfo rangeInfo = Syncfusion.Windows.Forms.Grid.GridRangeInfo.Parse(range);
				switch(rangeInfo.RangeType)
				{
					case Syncfusion.Windows.Forms.Grid.GridRangeInfoType.Cells:
						gridGDBG.Selections.SelectRange(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Cells(top,left,bottom,right),true);
						break;
					case Syncfusion.Windows.Forms.Grid.GridRangeInfoType.Cols:
						gridGDBG.Selections.SelectRange(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Cols(left,right),true);
						break;
					case Syncfusion.Windows.Forms.Grid.GridRangeInfoType.Rows:
						gridGDBG.Selections.SelectRange(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Rows(top,bottom),true);
						break;
				}
				ReplayReportStep("SelectRange", EventStatus.EVENTSTATUS_GENERAL, range, top, left, bottom, right);
			}
		}
		catch(Exception)
		{
			ReplayReportStep("SelectRange", EventStatus.EVENTSTATUS_FAIL, range, top, left, bottom, right);
		}
	}
	
	/// <summary>
	/// Reverses the translation made when the value was recorded: check box words map back to the
	/// cell's option values, a combo index maps back to a list item, and anything else is written
	/// as given.
	/// </summary>
	public void SetCellData(Object row, Object col, string str)
	{
		try 
		{
			PrepareForReplay();
			if( SourceControl is BoundGrid)
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				int iCol = Convert.ToInt32(col);
				int iRow = Convert.ToInt32(row);
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				if(gridGDBG.Model[iRow,iCol].CellType == "CheckBox")
				{
					// A string other than the three words leaves the check box value unchanged.
					if( str == "true") gridGDBG.Model[iRow,iCol].CellValue = gridGDBG.Model[iRow,iCol].CheckBoxOptions.CheckedValue;
					else if( str == "false") gridGDBG.Model[iRow,iCol].CellValue = gridGDBG.Model[iRow,iCol].CheckBoxOptions.UncheckedValue;
					else if( str == "indetermined") gridGDBG.Model[iRow,iCol].CellValue = gridGDBG.Model[iRow,iCol].CheckBoxOptions.IndetermValue;
				}
				else
				{
					if( gridGDBG.Model[iRow,iCol].CellType == "ComboBox")
					{
						// A non-numeric string throws here, and an index outside the list throws
						// on the item lookup. Both are caught below and reported as a failed step.
						int index = Int32.Parse(str);
						// The cell is made current first, so its own list is the one read below.
						gridGDBG.CurrentCell.MoveTo(iRow,iCol);
						GridCurrentCell curCell = gridGDBG.CurrentCell;
						GridComboBoxCellRenderer combo = curCell.Renderer as GridComboBoxCellRenderer;
						if( combo != null)
						{
							// The item at the recorded index is written as the value, so "2"
							// writes the third item of the list.
							gridGDBG.Model[iRow,iCol].CellValue = combo.ListBoxPart.Items[index];
						}
					}
					else
					{
						// All other cell types receive the recorded string as their value.
						gridGDBG.Model[iRow,iCol].CellValue = str;
					}
				}
			}
			ReplayReportStep("SetCellData", EventStatus.EVENTSTATUS_GENERAL, row, col, str);
		}
		catch(Exception)
		{
			ReplayReportStep("SetCellData", EventStatus.EVENTSTATUS_FAIL, row, col, str);
		}
	}
	
	/// <summary>
	/// The grid is focused before MoveTo, so the moved current cell sits in the focused control.
	/// </summary>
	public void SetCurrentCell(Object row, Object col)
	{
		try 
		{
			PrepareForReplay();
			if( SourceControl is BoundGrid)
			{
				int iCol = Convert.ToInt32(col);
				int iRow = Convert.ToInt32(row);
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				gridGDBG.Focus();
				gridGDBG.CurrentCell.MoveTo(iRow,iCol);
				ReplayReportStep("SetCurrentCell", EventStatus.EVENTSTATUS_GENERAL, row, col);
			}
		}
		catch(Exception)
		{
			ReplayReportStep("SetCurrentCell", EventStatus.EVENTSTATUS_FAIL, row, col);
		}
	}
	
	/// <summary>
	/// Vertical is assigned before horizontal; a value that throws on assignment is reported as a
	/// failed step.
	/// </summary>
	public void SetScrollPosition(int vScrollPosition, int hScrollPosition)
	{
		try
		{
			PrepareForReplay();
			if (SourceControl is BoundGrid )
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				gridGDBG.VScrollBar.Value = vScrollPosition;
				gridGDBG.HScrollBar.Value = hScrollPosition;
			}
			ReplayReportStep("SetScrollPosition", EventStatus.EVENTSTATUS_GENERAL, vScrollPosition, hScrollPosition);
		}
		catch(Exception)
		{
			ReplayReportStep("SetScrollPosition", EventStatus.EVENTSTATUS_FAIL, vScrollPosition, hScrollPosition);
		}
	}
	
	/// <summary>
	/// The sort is applied by SortColumn(iCol) whichever behavior string is passed; the string only
	/// goes into the report.
	/// </summary>
	public void SortColumn(Object col, string sortBehavior)
	{
		try
		{
			PrepareForReplay();
			if (SourceControl is BoundGrid)
			{
				BoundGrid gridGDBG = (BoundGrid) SourceControl;
				if(!gridGDBG.Visible) gridGDBG.Visible = true;
				int iCol = Convert.ToInt32(col);
				gridGDBG.SortColumn(iCol);
			}
			ReplayReportStep("SortColumn", EventStatus.EVENTSTATUS_GENERAL, col, sortBehavior);
		}
		catch(Exception)
		{
			ReplayReportStep("SortColumn", EventStatus.EVENTSTATUS_FAIL, col, sortBehavior);
		}
	}
	
	/// <summary>
	/// Returns 0 when SourceControl is not the bound grid, and otherwise Model.ColCount. As a side
	/// effect it makes a hidden grid visible.
	/// </summary>
	public int GetColumnCount()
	{
		int cols = 0;
		if( SourceControl is BoundGrid)
		{
			BoundGrid gridGDBG = (BoundGrid) SourceControl;
			if(!gridGDBG.Visible) gridGDBG.Visible = true;
			cols = gridGDBG.Model.ColCount;
		}
		return cols;
	}
	
	/// <summary>
	/// Both outputs start as empty strings and stay so unless the cell type is "FormulaCell". In
	/// that case formula receives the cell's Text and computedValue its FormattedText, so a cell
	/// holding a formula that adds 1 and 2 gives the formula text and "3".
	/// </summary>
	public bool IsFormulaCell(int row, int col, out string formula, out string computedValue)
	{
		formula = computedValue = "";
		if( SourceControl is BoundGrid)
		{
			BoundGrid gridGDBG = (BoundGrid) SourceControl;
			if(!gridGDBG.Visible) gridGDBG.Visible = true;
			if( gridGDBG[row,col].CellType == "FormulaCell")
			{
				formula = gridGDBG.Model[row,col].Text;
				computedValue = gridGDBG.Model[row,col].FormattedText;
				return true;
			}
			else
				return false;
		}
		else
			return false;
	}
	
	/// <summary>
	/// Returns a boxed 0 when SourceControl is not the bound grid. Otherwise it returns the raw
	/// CellValue, without the check box or combo translation used in recording.
	/// </summary>
	public Object GetCellData(Object row, Object col)
	{
		Object text = 0;

		if( SourceControl is BoundGrid)
		{
			int iRow = Convert.ToInt32(row);
			int iCol = Convert.ToInt32(col);
			BoundGrid gridGDBG = (BoundGrid) SourceControl;
			if(!gridGDBG.Visible) gridGDBG.Visible = true;
			text = gridGDBG.Model[iRow,iCol].CellValue;
		}
		return text;
	}

	/// <summary>
	/// Returns 0 when SourceControl is not the bound grid, and otherwise Model.RowCount, making a
	/// hidden grid visible first.
	/// </summary>
	public int GetRowCount()
	{
		int rows = 0;
		if( SourceControl is BoundGrid)
		{
			BoundGrid gridGDBG = (BoundGrid) SourceControl;
			if(!gridGDBG.Visible) gridGDBG.Visible = true;
			rows = gridGDBG.Model.RowCount;
		}
		return rows;
	}
}
}
