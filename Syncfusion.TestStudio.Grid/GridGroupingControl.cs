/*
 * Records a user's actions on a Syncfusion grouping grid as named steps with argument lists, and
 * replays steps through public methods named after them that take the arguments in the recorded
 * order. InitEventListener attaches handlers to events of the grid, its table control, its scroll
 * bars and its table model, and ReleaseEventListener detaches the same set. The handlers turn each
 * event into plain values, such as column names, row indexes or a record path, for RecordFunction.
 * recordpath writes a nested record as ';'-joined segments, each an index with an optional
 * "table:" prefix; replay splits that text with returnrecord, nexttable and remainingstring while
 * recursive helpers descend through the nested tables.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;  
using System.Drawing;
using Mercury.QTP.CustomServer;
using Syncfusion.Windows.Forms;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Grid;
using System.ComponentModel;
using SyncGridGroupingControl = Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl;


namespace Syncfusion.TestStudio.Grid
{
	/// <summary>
	/// Besides the recording handlers, the class exposes public replay methods and three query
	/// methods that read counts and cell values. Each replay method takes its arguments in the
	/// order the matching handler passes them to RecordFunction, so a change to one side must be
	/// made on the other as well.
	/// </summary>
	public class GridGroupingControl : CustomServerBase, IGridGroupingControlReplay
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GridGroupingControl"/> class.
		/// </summary>
		public GridGroupingControl()
		{
		}

        /// <summary>
        /// Creates the custom message filter to be activated during recording
        /// </summary>
        /// <returns>the message filter to be activated during recording</returns>
        public override WND_MsgFilter GetWndMessageFilter() 
        { 
            // Returns the no-filter value; the steps in this class come from the grid event
            // handlers attached in InitEventListener.
            return WND_MsgFilter.WND_MSG_NO_FILTER; 
        }
                
        /// <summary>
        /// Subscribes to the grid events used during recording
        /// </summary>
        public override void InitEventListener()
        {
            // When SourceControl is not the grouping grid, nothing is attached and no handler
            // runs. The handlers below cast SourceControl to the grid without checking, which
            // holds because they are attached only inside this branch.
            if(SourceControl is SyncGridGroupingControl)
            {
                SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;

                // Grid Event Subsctiptions Required to do capture mode events
                gridGGC.TableControlCurrentCellMoved += new GridTableControlCurrentCellMovedEventHandler(
                    gridGGC_TableControlCurrentCellMoved);
                gridGGC.TableControlCurrentCellAcceptedChanges += new GridTableControlCancelEventHandler(
                    this.gridGGC_TableControlCurrentCellAcceptedChanges);
                gridGGC.TableControlCurrentCellStartEditing += new GridTableControlCancelEventHandler(
                    this.gridGGC_TableControlCurrentCellStartEditing);
                gridGGC.TableControlCurrentCellEditingComplete += new GridTableControlEventHandler(
                    this.gridGGC_TableControlCurrentCellEditingComplete);
                // Both scroll bars share one handler, which records the vertical and horizontal
                // positions together, whichever bar moved.
                gridGGC.TableControl.HScrollBar.ValueChanged +=new EventHandler(GGCScrollBar_ValueChanged);
                gridGGC.TableControl.VScrollBar.ValueChanged +=new EventHandler(GGCScrollBar_ValueChanged);
                // Row height, column width and range selection changes are raised by TableModel
                // rather than by the control, so those handlers are attached to the model object.
                gridGGC.TableModel.RowHeightsChanged +=new GridRowColSizeChangedEventHandler(TableModel_RowHeightsChanged);
                gridGGC.TableControlQueryAllowSortColumn +=new GridQueryAllowSortColumnEventHandler(gridGGC_TableControlQueryAllowSortColumn);
                gridGGC.TableControlCellClick +=new GridTableControlCellClickEventHandler(gridGGC_TableControlCellClick);
                gridGGC.TableControlCellDoubleClick +=new GridTableControlCellClickEventHandler(gridGGC_TableControlCellDoubleClick);
                gridGGC.RecordExpanded +=new RecordEventHandler(gridGGC_RecordExpanded);
                gridGGC.RecordCollapsed +=new RecordEventHandler(gridGGC_RecordCollapsed);
                gridGGC.TableModel.SelectionChanged +=new GridSelectionChangedEventHandler(TableModel_SelectionChanged);
                gridGGC.SelectedRecordsChanged +=new SelectedRecordsChangedEventHandler(gridGGC_SelectedRecordsChanged);
                gridGGC.TableControlPushButtonClick +=new GridTableControlCellPushButtonClickEventHandler(gridGGC_TableControlPushButtonClick);
				gridGGC.TableControlQueryAllowDragColumn +=new GridQueryAllowDragColumnEventHandler(gridGGC_TableControlQueryAllowDragColumn);
                gridGGC.GroupExpanded +=new GroupEventHandler(gridGGC_GroupExpanded);
                gridGGC.TableModel.ColWidthsChanged +=new GridRowColSizeChangedEventHandler(TableModel_ColWidthsChanged);
                gridGGC.RecordDeleted +=new RecordEventHandler(gridGGC_RecordDeleted);
                gridGGC.PropertyChanged +=new DescriptorPropertyChangedEventHandler(gridGGC_PropertyChanged);
            }
        }

        /// <summary>
        /// Release event subscriptions
        /// </summary>
        public override void ReleaseEventListener()
        {
            // Each -= builds a new delegate, which still removes the one added in
            // InitEventListener because delegates compare equal by target and method. The two
            // lists must name the same events and handlers; a handler added there and not removed
            // here would keep recording after release.
            if(SourceControl is SyncGridGroupingControl)
            {
                SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;

                // Release Grid Event Subsctiptions 
                gridGGC.TableControlCurrentCellMoved -= new GridTableControlCurrentCellMovedEventHandler(
                    gridGGC_TableControlCurrentCellMoved);
                gridGGC.TableControlCurrentCellAcceptedChanges  -= new GridTableControlCancelEventHandler(
                    this.gridGGC_TableControlCurrentCellAcceptedChanges );
                gridGGC.TableControlCurrentCellStartEditing -= new GridTableControlCancelEventHandler(
                    this.gridGGC_TableControlCurrentCellStartEditing);
                gridGGC.TableControlCurrentCellEditingComplete -= new GridTableControlEventHandler(
                    this.gridGGC_TableControlCurrentCellEditingComplete);
                gridGGC.TableControl.HScrollBar.ValueChanged -=new EventHandler(GGCScrollBar_ValueChanged);
                gridGGC.TableControl.VScrollBar.ValueChanged -=new EventHandler(GGCScrollBar_ValueChanged);
                gridGGC.TableModel.RowHeightsChanged -=new GridRowColSizeChangedEventHandler(TableModel_RowHeightsChanged);
                gridGGC.TableControlQueryAllowSortColumn -=new GridQueryAllowSortColumnEventHandler(gridGGC_TableControlQueryAllowSortColumn);
                gridGGC.TableControlCellClick -=new GridTableControlCellClickEventHandler(gridGGC_TableControlCellClick);
                gridGGC.TableControlCellDoubleClick -=new GridTableControlCellClickEventHandler(gridGGC_TableControlCellDoubleClick);
                gridGGC.RecordExpanded -=new RecordEventHandler(gridGGC_RecordExpanded);
                gridGGC.RecordCollapsed -=new RecordEventHandler(gridGGC_RecordCollapsed);
              
                gridGGC.TableModel.SelectionChanged -=new GridSelectionChangedEventHandler(TableModel_SelectionChanged);
                gridGGC.SelectedRecordsChanged -=new SelectedRecordsChangedEventHandler(gridGGC_SelectedRecordsChanged);
                gridGGC.TableControlPushButtonClick -=new GridTableControlCellPushButtonClickEventHandler(gridGGC_TableControlPushButtonClick);
                gridGGC.TableControlQueryAllowDragColumn -=new GridQueryAllowDragColumnEventHandler(gridGGC_TableControlQueryAllowDragColumn);
                gridGGC.GroupExpanded -=new GroupEventHandler(gridGGC_GroupExpanded);
                gridGGC.TableModel.ColWidthsChanged -=new GridRowColSizeChangedEventHandler(TableModel_ColWidthsChanged);
                gridGGC.RecordDeleted -=new RecordEventHandler(gridGGC_RecordDeleted);
                gridGGC.PropertyChanged -=new DescriptorPropertyChangedEventHandler(gridGGC_PropertyChanged);
            }
        }
        
        #region "Grid Events"
        /// <summary>
        /// Records SetCurrentCell with the path of the innermost current record and the current
        /// column name, so replay can move to the same cell even when it lies inside nested tables.
        /// </summary>
        private void gridGGC_TableControlCurrentCellMoved(
            object sender,GridTableControlCurrentCellMovedEventArgs e)
        {
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
            // Nothing is recorded while either the outer table control or the event's table
            // control is validating; without this check, moves made during validation would be
            // written as extra steps.
            if (gridGGC.TableControl.IsValidating == true || 
                e.TableControl.IsValidating == true)
                return;
            Element element;
            string finalStr="";
            if(gridGGC.Table.GetInnerMostCurrentElement () != null )
            {
                if(e.TableControl.Table.DisplayElements[e.TableControl.CurrentCell.RowIndex] is Syncfusion.Grouping.NestedTable) 
                {
                    return; //if the Current Element is Table then dont record anything, coz in playback while iterating the innermost currentRecord will be set. 
                }
                GridCurrentCell gCell;
                string ColName;
                // The column comes from the nested current cell: its grid column index is turned
                // into a field index by ColIndexToField and then into the column name, which
                // replay turns back with NameToField and FieldToColIndex.
                gCell = e.TableControl.GetNestedCurrentCell();
                ColName  = e.TableControl.TableDescriptor.Columns[e.TableControl.TableDescriptor.ColIndexToField(gCell.ColIndex)].Name;
                element = gridGGC.Table.GetInnerMostCurrentElement();
                // Only a Record is recorded; any other kind of innermost element produces no step.
                if (element is Record)
                {
                    //if this is normal grid
                    Record r = (Record)element;
                    finalStr = recordpath(r);
                    RecordFunction("SetCurrentCell",RecordingMode.RECORDING_MODE_STANDARD,new object[]{finalStr,ColName});
                }
            }
        }

        /// <summary>
        /// Recorded with no validation check, unlike EndEdit, and with no cell. Replay's BeginEdit
        /// acts on whatever cell is current, so it relies on the SetCurrentCell step recorded
        /// before it.
        /// </summary>
        private void gridGGC_TableControlCurrentCellStartEditing(object sender, GridTableControlCancelEventArgs e)
        {
            RecordFunction("BeginEdit",RecordingMode.RECORDING_MODE_STANDARD);
        }

        private void gridGGC_TableControlCurrentCellEditingComplete(object sender, GridTableControlEventArgs e)
        {
            if (e.TableControl.IsValidating == true)
                return;
            RecordFunction("EndEdit",RecordingMode.RECORDING_MODE_STANDARD);
        }

        /// <summary>
        /// Records SetCellData with the record path, the column name and the new value encoded as
        /// text according to the cell type, so that placedata can turn it back into a cell value on
        /// replay.
        /// </summary>
        private void gridGGC_TableControlCurrentCellAcceptedChanges(object sender, GridTableControlCancelEventArgs e)
        {
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
            if (gridGGC.TableControl.IsValidating == true || 
                e.TableControl.IsValidating == true)
                return;
            Element element;
            string finalStr="",givenVal;
            int rowIndex, colIndex;
            GridTableCellStyleInfo gInfo;
            if(gridGGC.Table.GetInnerMostCurrentElement () != null )
            {
                if(e.TableControl.Table.DisplayElements[e.TableControl.CurrentCell.RowIndex] is NestedTable) 
                {
                    return; //if the Current Element is Table then dont record anything, coz in playback the innermost currentRecord will be used
                }
                rowIndex = e.TableControl.CurrentCell.RowIndex;
                colIndex = e.TableControl.CurrentCell.ColIndex;
                givenVal = e.TableControl.CurrentCell.Renderer.ControlValue.ToString();
                gInfo = e.TableControl.GetTableViewStyleInfo (rowIndex, colIndex);
                // The recorded value starts from the CellValue in the style of the current row and
                // column; the cases below replace it for some cell types.
                givenVal = gInfo.CellValue.ToString();
                // Check boxes are recorded as words: with CheckedValue "Y", for example, a cell
                // value of "Y" or "1" is recorded as "true". A value that matches none of the
                // three options keeps its raw text, and placedata writes nothing for such text on
                // replay.
                if(gInfo.CellType =="CheckBox")
                {
                    if(givenVal== gInfo.CheckBoxOptions.CheckedValue  || givenVal=="1")
                        givenVal = "true";
                    else if(givenVal==gInfo.CheckBoxOptions.UncheckedValue || givenVal=="0")
                            givenVal = "false";
                    else if(givenVal==gInfo.CheckBoxOptions.IndetermValue )
                        givenVal = "indetermined";
                }
                else if(gInfo.CellType=="Currency" || gInfo.CellType=="MaskEdit" || gInfo.CellType=="OriginalTextBox")
                    givenVal = gInfo.FormattedText;
                else if(gInfo.CellType =="ComboBox")
                {
                    // For a combo box, the selected list index is recorded instead of the text;
                    // for example, "2" for the third item, which placedata resolves as Items[2] of
                    // the list on replay. Without a combo renderer, the CellValue text stays.
                    GridCurrentCell gCell = e.TableControl.CurrentCell;
                    GridComboBoxCellRenderer comboRen = gCell.Renderer as GridComboBoxCellRenderer;
                    if(comboRen != null)
                    {
                        givenVal = comboRen.ListBoxPart.SelectedIndex.ToString();
                    }
                }

                GridCurrentCell nestedCell;
                string ColName;
                // Column name is found from the nested current cell exactly as in the
                // CurrentCellMoved handler, so both steps name the same column.
                nestedCell = e.TableControl.GetNestedCurrentCell();
                ColName  = e.TableControl.TableDescriptor.Columns[e.TableControl.TableDescriptor.ColIndexToField(nestedCell.ColIndex)].Name;
                element = gridGGC.Table.GetInnerMostCurrentElement();
                if (element is Record)
                {
                    //if this is normal grid
                    Record r = (Record)element;
                    finalStr = recordpath(r);
                    RecordFunction("SetCellData",RecordingMode.RECORDING_MODE_STANDARD,new object[]{finalStr,ColName,givenVal});
                }
            }
        }

        /// <summary>
        /// Every value change of either bar records a new step. The vertical position goes first,
        /// which matches the parameter order of SetScrollPosition.
        /// </summary>
        private void GGCScrollBar_ValueChanged(object sender, EventArgs e)
        {
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
            RecordFunction("SetScrollPosition",RecordingMode.RECORDING_MODE_STANDARD, new object[]{gridGGC.TableControl.VScrollBar.Value,gridGGC.TableControl.HScrollBar.Value});

        }

        /// <summary>
        /// Only e.From, the first row of the changed range, is recorded, with its new height read
        /// back from RowHeights. The middle argument is always 0 here, and ResizeRow only reports
        /// it.
        /// </summary>
        private void TableModel_RowHeightsChanged(object sender, Syncfusion.Windows.Forms.Grid.GridRowColSizeChangedEventArgs e)
        {
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
            RecordFunction("ResizeRow",RecordingMode.RECORDING_MODE_STANDARD, new object[]{e.From,0,gridGGC.TableModel.RowHeights[e.From]});
        }

        /// <summary>
        /// e.From is a grid column index. ColIndexToField turns it into a field index so that the
        /// column can be recorded by name, while the width is read at the grid index. For example,
        /// if grid column 3 maps to field 2, Columns[2].Name is recorded with ColWidths[3].
        /// </summary>
        private void TableModel_ColWidthsChanged(object sender, Syncfusion.Windows.Forms.Grid.GridRowColSizeChangedEventArgs e)
        {
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl; 
            int colIndex = gridGGC.TableDescriptor.ColIndexToField(e.From);
            RecordFunction("ResizeColumn",RecordingMode.RECORDING_MODE_STANDARD,new object[] {gridGGC.TableDescriptor.Columns[colIndex].Name, 0, gridGGC.TableModel.ColWidths[e.From]});
        }

        private void gridGGC_TableControlQueryAllowSortColumn(object sender, GridQueryAllowSortColumnEventArgs e)
        {
            // The sort is queried before it is done, so the direction the click gives is recorded:
            // a column not yet sorted becomes ascending, a sorted one turns around.
            SortColumnDescriptor scol = e.TableControl.TableDescriptor.SortedColumns[e.Column.Name] ;
            ListSortDirection direction = scol!=null && scol.SortDirection==ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            RecordFunction("SortColumn", RecordingMode.RECORDING_MODE_STANDARD,new object[]{e.Column.Name,direction.ToString()});
        }

        /// <summary>
        /// The button is recorded as "Left", "Right" or "Middle". Any other button gives an empty
        /// name, and CellClick on replay then clicks nothing but still reports the step as passed.
        /// </summary>
        private void gridGGC_TableControlCellClick(object sender, GridTableControlCellClickEventArgs e)
        {
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
            string SelectedButton = "";
            if(e.Inner.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
                SelectedButton = "Left";
            else if(e.Inner.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
                    SelectedButton = "Right";
            else if(e.Inner.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Middle)
                SelectedButton = "Middle";
            // The row and the column name come from the clicked cell. On replay the name is turned
            // back into a column index.
            GridTableCellStyleInfo style = gridGGC.Table.GetTableCellStyle(e.Inner.RowIndex,e.Inner.ColIndex);
            RecordFunction("CellClick",RecordingMode.RECORDING_MODE_STANDARD, new object[]{e.Inner.RowIndex,style.TableCellIdentity.Column.Name,SelectedButton});
        }

        /// <summary>
        /// Only the row and the column name are recorded; replay always double-clicks with the left
        /// button.
        /// </summary>
        private void gridGGC_TableControlCellDoubleClick(object sender, GridTableControlCellClickEventArgs e)
        {
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
            GridTableCellStyleInfo style = gridGGC.Table.GetTableCellStyle(e.Inner.RowIndex,e.Inner.ColIndex);
            RecordFunction("CellDoubleClick",RecordingMode.RECORDING_MODE_STANDARD, new object[]{e.Inner.RowIndex,style.TableCellIdentity.Column.Name});
        }

        private void gridGGC_RecordExpanded(object sender, RecordEventArgs e)
        {
			string finalStr;
            // The whole path is recorded: a path under top-level record 0 starts with "0;".
            finalStr= recordpath(e.Record);
            RecordFunction("ExpandRecord", RecordingMode.RECORDING_MODE_STANDARD,new object[]{finalStr});
        }

        /// <summary>
        /// Builds the path text by recursion from the record up to the top-level table. The last
        /// segment is the record's index among its parent's records; for a nested record, the
        /// parent's path comes first, followed by ';'. When the first top-level record has more
        /// than one nested table, a segment is given its table index and ':' as a prefix, unless
        /// that index is 0. For example, record 3 in nested table 1 under top-level record 2 gives
        /// "2;1:3", and in nested table 0 it gives "2;3".
        /// </summary>
        private string recordpath(Record r)
        {
            string returnString="";
            string tablePrefix="";
            string tablename;
            tablename = r.ParentTableDescriptor.GetName();
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
            GridTableDescriptor childDescriptor = gridGGC.GetTableDescriptor (tablename);
            // Index within r.ParentDetails.Records; the replay walkers read it back as an index
            // into Records at the matching table level.
            returnString = r.ParentDetails.Records.IndexOf(r).ToString();
            if(childDescriptor.ParentTableDescriptor != null)
            {
                GridTable grTable = gridGGC.GetTable(tablename);
                Record parentRecord = (Record)r.ParentChildTable.ParentNestedTable.ParentRecord;
                // Whether prefixes are written depends only on the nested table count of the first
                // top-level record, so the choice is the same at every level of one path.
                if(gridGGC.Table.Records[0].NestedTables.Count >1)
                {
                    // The prefix is the position of the table named by
                    // grTable.ParentTableDescriptor among the parent record's nested tables. Index
                    // 0 is left out, so "2;0:3" is written as "2;3", which nexttable reads back as
                    // table 0 anyway.
                    tablePrefix = parentRecord.NestedTables.IndexOf(((SourceListDescriptor)grTable.ParentTableDescriptor).Name).ToString();
                    if(tablePrefix!="0")
                        tablePrefix+=":";
                    else
                        tablePrefix = "";
                    // With no parent record, this branch does not return, and the method ends with
                    // the prefixed index alone, such as "1:3".
                    if(parentRecord!=null)
                        return (recordpath(parentRecord) + ";" + tablePrefix + returnString);
                }
                else
                    return (recordpath(parentRecord) + ";" + returnString);
            }
            // Reached for top-level records, where the prefix is empty, so top-level record 5
            // gives "5".
            return (tablePrefix + returnString);
        }

        private void gridGGC_RecordCollapsed(object sender, RecordEventArgs e)
        {
            string finalStr;
            // The whole path, as RecordExpanded records it.
                finalStr = recordpath(e.Record);

            RecordFunction("CollapseRecord",RecordingMode.RECORDING_MODE_STANDARD,new object[]{finalStr});
        }

        /// <summary>
        /// Records the record's position among the top-level display elements, together with a row
        /// count of 1.
        /// </summary>
        private void gridGGC_RecordDeleted(object sender, RecordEventArgs e)
        {
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
            int recIndex;
            recIndex = gridGGC.Table.DisplayElements.IndexOf(e.Record);
            RecordFunction("DeleteRow",  RecordingMode.RECORDING_MODE_STANDARD,new object[]{recIndex,1});
        }

        /// <summary>
        /// Only changes to the TableDescriptor property are examined. Of those, only insertions
        /// into or removals from GroupedColumns lead to a GroupBy step.
        /// </summary>
        private void gridGGC_PropertyChanged(object sender, DescriptorPropertyChangedEventArgs e)
        {
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
            
            if(e.PropertyName=="TableDescriptor") 
            {
                TableDescriptor tableDescriptor = (TableDescriptor)gridGGC.Engine.TableDescriptor;
                DescriptorPropertyChangedEventArgs myEventArgs = (DescriptorPropertyChangedEventArgs)e.Inner;

                // A change in a related child table arrives wrapped under Relations.
                // GetNestedChildTableDescriptorEvent unwraps it, and the unwrapped event is then
                // tested like a top-level one, so grouping in nested tables is recorded too.
                if(myEventArgs.PropertyName=="Relations")	
                    myEventArgs = myEventArgs.GetNestedChildTableDescriptorEvent(ref tableDescriptor);

                if(myEventArgs.PropertyName=="GroupedColumns" && myEventArgs.Inner is Syncfusion.Collections.ListPropertyChangedEventArgs) 
                {
                    Syncfusion.Collections.ListPropertyChangedEventArgs listChanged = (Syncfusion.Collections.ListPropertyChangedEventArgs)myEventArgs.Inner;
                    Syncfusion.Collections.ListPropertyChangedType action=	listChanged.Action;
                    string actionName="";
                    string tableName;
                    string column;				
                    // The changed item is cast to SortColumnDescriptor. The table name is read
                    // from that item's own descriptor, so the step names the table the grouping
                    // belongs to, top-level or nested.
                    SortColumnDescriptor scd =(SortColumnDescriptor)listChanged.Item;
                    tableName = ((SourceListDescriptor)scd.TableDescriptor).Name;
                    column = scd.Name;
                    // Insert maps to "Add" and Remove maps to "Remove". Any other list action
                    // records an empty action, which GroupBy on replay matches to neither case, so
                    // it leaves the grouping unchanged.
                    if(action==Syncfusion.Collections.ListPropertyChangedType.Insert) 
                    {
                        actionName="Add";
                    }
                    else if(action==Syncfusion.Collections.ListPropertyChangedType.Remove) 
                    {
                        actionName="Remove";

                    }
                    RecordFunction("GroupBy",RecordingMode.RECORDING_MODE_STANDARD,new object[]{tableName,column,actionName});
                }
            }
        }

        /// <summary>
        /// Only selections with the reason SelectRange are recorded. The range text goes first, but
        /// replay rebuilds the range from the four bounds alone and only reports the text.
        /// </summary>
        private void TableModel_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if(e.Reason == GridSelectionReason.SelectRange)
                RecordFunction("SelectRange",RecordingMode.RECORDING_MODE_STANDARD,new object[]{e.Range.ToString(),e.Range.Top, e.Range.Left,e.Range.Bottom ,e.Range.Right});

        }

        /// <summary>
        /// Additions and removals are recorded as separate steps, each with the record's index in
        /// e.Table.UnsortedRecords, which is the collection SelectRecord indexes on replay. Other
        /// actions record nothing.
        /// </summary>
        private void gridGGC_SelectedRecordsChanged(object sender, SelectedRecordsChangedEventArgs e)
        {
            if(e.Action == SelectedRecordsChangedType.ItemAdded)
            {
                RecordFunction("SelectRecord",RecordingMode.RECORDING_MODE_STANDARD,new object[]{e.Table.UnsortedRecords.IndexOf(e.SelectedRecord.Record),"Add"});
                
            }

            if(e.Action == SelectedRecordsChangedType.ItemRemoved)
            {
                RecordFunction("SelectRecord",RecordingMode.RECORDING_MODE_STANDARD,new object[]{e.Table.UnsortedRecords.IndexOf(e.SelectedRecord.Record),"Remove"});
            }
        }

        /// <summary>
        /// Records the grid row index and the column name; the name is found by first turning the
        /// event's grid column index into a field index.
        /// </summary>
        private void gridGGC_TableControlPushButtonClick(object sender, GridTableControlCellPushButtonClickEventArgs e)
        {
            int colindex = e.TableControl.TableDescriptor.ColIndexToField(e.Inner.ColIndex);
            string coltext = e.TableControl.TableDescriptor.Columns[colindex].Name;
            RecordFunction("PushButtonClick",RecordingMode.RECORDING_MODE_STANDARD, new object[]{e.Inner.RowIndex,coltext});
        }

        /// <summary>
        /// Only the end of a drag is recorded, with the dragged column, a fixed 0 and the column it
        /// was dropped before. Earlier drag stages record nothing, and MoveColumn later reads both
        /// column values as names.
        /// </summary>
        private void gridGGC_TableControlQueryAllowDragColumn(object sender, GridQueryAllowDragColumnEventArgs e)
        {
			if(e.Reason == GridQueryAllowDragColumnReason.EndDragging)
			{
				RecordFunction("MoveColumn",RecordingMode.RECORDING_MODE_STANDARD, new object[]{e.Column,0,e.InsertBeforeColumn});
			}
        }
 							
        private void gridGGC_GroupExpanded(object sender, GroupEventArgs e)
        {
            // The group's category is recorded; a live Group object cannot be written to a script.
            RecordFunction("ExpandGroup",RecordingMode.RECORDING_MODE_STANDARD, new object[]{e.Group.Category});
        }

        #endregion
        #region "Replay Methods"

        /// <summary>
        /// Starts editing whatever cell is current, so the step reproduces the edit only after the
        /// SetCurrentCell step recorded before it. The grid is shown and focused first.
        /// </summary>
        public void BeginEdit()
        {
            try
            {
                // Every replay step first calls PrepareForReplay and then reports PASSED. An
                // exception reports the step FAILED with its arguments.
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    if(gridGGC.Visible==false) gridGGC.Visible = true;
                    gridGGC.Focus();
                    gridGGC.TableControl.CurrentCell.BeginEdit();
                }
                ReplayReportStep("BeginEdit", EventStatus.EVENT_STATUS_PASSED);
            }
            catch (System.Exception)
            {
                ReplayReportStep("BeginEdit", EventStatus.EVENT_STATUS_FAILED);
            }
        }

        /// <summary>
        /// The row is used as a grid row index, as it was recorded. The column name is mapped to a
        /// field and then to a grid column index, turned into a point by the view layout, and a
        /// mouse click is sent there.
        /// </summary>
        public void CellClick(object row,object col,string button)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    int rowIndex = System.Convert.ToInt32(row);
                    string colname = System.Convert.ToString(col);
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    if(gridGGC.Visible==false) gridGGC.Visible = true;

                    int  colIndex = gridGGC.TableDescriptor.FieldToColIndex(gridGGC.TableDescriptor.NameToField(colname)) ;
                    Point cellPosition = gridGGC.TableControl.ViewLayout.ClientRowColToPoint(rowIndex,colIndex);
                    // Button names are compared in lower case, so the recorded "Left" matches
                    // "left". An empty or unknown name clicks nothing.
                    if(button.ToLower()=="left")
                        this.MouseClick(cellPosition.X, cellPosition.Y, MOUSE_BUTTON.MOUSE_LEFT);
                    else if(button.ToLower()=="right")
                            this.MouseClick(cellPosition.X, cellPosition.Y, MOUSE_BUTTON.MOUSE_RIGHT);
                    else if(button.ToLower()=="middle")
                        this.MouseClick(cellPosition.X, cellPosition.Y, MOUSE_BUTTON.MOUSE_MIDDLE);
                }
                ReplayReportStep("CellClick", EventStatus.EVENT_STATUS_PASSED,new object[]{row,col,button});
            }
            catch (System.Exception)
            {
                ReplayReportStep("CellClick", EventStatus.EVENT_STATUS_FAILED,new object[]{row,col,button});
            }
        }

        /// <summary>
        /// Same position lookup as CellClick, followed by a left-button double click.
        /// </summary>
        public void CellDoubleClick(object row,object col)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    int rowIndex = System.Convert.ToInt32(row);
                    string colname = System.Convert.ToString(col);
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    if(gridGGC.Visible==false) gridGGC.Visible = true;

                    int  colIndex = gridGGC.TableDescriptor.FieldToColIndex(gridGGC.TableDescriptor.NameToField(colname)) ;
                    Point cellPosition = gridGGC.TableControl.ViewLayout.ClientRowColToPoint(rowIndex,colIndex);
                    this.MouseDblClick(cellPosition.X,cellPosition.Y,MOUSE_BUTTON.MOUSE_LEFT);
                }
                ReplayReportStep("CellDoubleClick", EventStatus.EVENT_STATUS_PASSED,new object[]{row,col});
            }
            catch (System.Exception)
            {
                ReplayReportStep("CellDoubleClick", EventStatus.EVENT_STATUS_FAILED,new object[]{row,col});
            }
        }
        
        /// <summary>
        /// The path is decoded in three pieces. For "2;1:3", recordNumber is 2, tableNumber is 1
        /// and remainString is "1:3", so nested table 1 of top-level record 2 is walked and its
        /// record 3 is collapsed. A path with neither ';' nor ':', such as "4", collapses top-level
        /// record 4 directly.
        /// </summary>
        public void CollapseRecord(object record)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                int recordNumber = returnrecord(record.ToString());
                int tableNumber = nexttable (record.ToString());
                string remainString = remainingstring (record.ToString());
                
                SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                gridGGC.Focus();
                if(IsSingleTable(record.ToString()))
                { 
                    gridGGC.Table.Records[recordNumber].IsExpanded = false;
                }
                else
                {
                    NestedTable nt = gridGGC.Table.Records[recordNumber].NestedTables[tableNumber] ;
                    // expandcollapse makes the target record current before changing its state;
                    // the top-level branch above sets IsExpanded without doing so.
                    expandcollapse(nt,remainString,false);
                }
                ReplayReportStep("CollapseRecord", EventStatus.EVENT_STATUS_PASSED,new object[]{record});
            }
            catch (System.Exception)
            {
                ReplayReportStep("CollapseRecord", EventStatus.EVENT_STATUS_FAILED,new object[]{record});
            }
            
        }

        public void EndEdit()
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    if(gridGGC.Visible==false) gridGGC.Visible = true;
                    gridGGC.Focus();
                    gridGGC.TableControl.CurrentCell.EndEdit();
                }
                ReplayReportStep("EndEdit", EventStatus.EVENT_STATUS_PASSED);
            }
            catch (System.Exception)
            {
                ReplayReportStep("EndEdit", EventStatus.EVENT_STATUS_FAILED);
            }
        }

        /// <summary>
        /// Mirrors CollapseRecord with expand set to true, splitting the path the same way.
        /// </summary>
        public void ExpandRecord(object record)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                int recordNumber = returnrecord(record.ToString());
                int tableNumber = nexttable (record.ToString());
                string remainString = remainingstring (record.ToString());
                SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                gridGGC.Focus();
                if(IsSingleTable(record.ToString()))
                {
                    gridGGC.Table.Records[recordNumber].IsExpanded = true;
                }
                else
                {
                    NestedTable nt = gridGGC.Table.Records[recordNumber].NestedTables[tableNumber];
                    expandcollapse(nt,remainString,true);
                } 
                ReplayReportStep("ExpandRecord", EventStatus.EVENT_STATUS_PASSED,new object[]{record});
            }
            catch (System.Exception)
            {
                ReplayReportStep("ExpandRecord", EventStatus.EVENT_STATUS_FAILED,new object[]{record});
            }
            
        }

        public void ExpandGroup(object group)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                if (!gridGGC.Visible) gridGGC.Visible = true;
                // The recorded value is a group's category, looked up among the shown groups. If
                // none has it, the step is reported as FAILED instead of showing a message.
                Group theGroup = null;
                // Categories are compared as text through Convert.ToString, so a number 5 and the
                // text "5" match. If several shown groups share the category text, the last one in
                // display order is expanded.
                foreach(Element element in gridGGC.Table.DisplayElements)
                    if(element is Group && System.Convert.ToString(((Group)element).Category)==System.Convert.ToString(group))
                        theGroup = (Group)element;
                theGroup.IsExpanded = true;
                
                ReplayReportStep("ExpandGroup", EventStatus.EVENT_STATUS_PASSED, new object[]{group});
            }
            catch (System.Exception)
            {
                ReplayReportStep("ExpandGroup", EventStatus.EVENT_STATUS_FAILED, new object[]{group});
            }

        }

        /// <summary>
        /// The table is found by name through Engine.GetTableDescriptor, so columns of nested
        /// tables can be grouped too. A status other than "Add" or "Remove" changes nothing.
        /// </summary>
        public void GroupBy(string tablename,string column, string status)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                if (!gridGGC.Visible) gridGGC.Visible = true;
                gridGGC.Focus();
                TableDescriptor tblDescriptor = gridGGC.Engine.GetTableDescriptor(tablename);
                if(status=="Add")
                {
                    tblDescriptor.GroupedColumns.Add (column);
                }
                else if(status=="Remove")
                {
                    tblDescriptor.GroupedColumns.Remove(column);
                }
                ReplayReportStep("GroupBy", EventStatus.EVENT_STATUS_PASSED, new object[]{tablename,column});
            }
            catch (System.Exception)
            {
                ReplayReportStep("GroupBy", EventStatus.EVENT_STATUS_FAILED,new object[]{tablename,column,status});
            }
        }

        /// <summary>
        /// Both names are turned into field indexes with NameToField, and the column is moved
        /// within TableDescriptor.Columns. The count argument is only reported.
        /// </summary>
        public void MoveColumn(object fromColumn,object count,object target)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    if(gridGGC.Visible==false) gridGGC.Visible = true;
                    string sourceColumn = System.Convert.ToString (fromColumn);
                    string targetColumn = System.Convert.ToString (target);
                    int sourceColIndex= gridGGC.TableDescriptor.NameToField(sourceColumn);
                    int targetColIndex = gridGGC.TableDescriptor.NameToField (targetColumn);
					gridGGC.TableDescriptor.Columns.Move(sourceColIndex,targetColIndex); 
                }
                ReplayReportStep("MoveColumn", EventStatus.EVENT_STATUS_PASSED,new object[] {fromColumn,count,target});
            }
            catch (System.Exception)
            {
                ReplayReportStep("MoveColumn", EventStatus.EVENT_STATUS_FAILED,new object[]{fromColumn,count,target});
            }
        }

        /// <summary>
        /// The click is raised through RaisePushButtonClick at the row and grid column, instead of
        /// being sent as a mouse click at a screen point.
        /// </summary>
        public void PushButtonClick(object row, object col)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    int rowIndex =System.Convert.ToInt32 (row);
                    string colname=  System.Convert.ToString (col);
                    int fieldIndex, colIndex;
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    if(gridGGC.Visible==false) gridGGC.Visible = true;
                    fieldIndex  = gridGGC.TableDescriptor.NameToField(colname);
                    colIndex  = gridGGC.TableDescriptor.FieldToColIndex(fieldIndex);
                    gridGGC.TableControl.RaisePushButtonClick(rowIndex,colIndex);
                }
                ReplayReportStep("PushButtonClick", EventStatus.EVENT_STATUS_PASSED,new object[]{row,col});
            }
            catch (System.Exception)
            {
                ReplayReportStep("PushButtonClick", EventStatus.EVENT_STATUS_FAILED,new object[]{row,col});
            }
        }

        /// <summary>
        /// The width is written at the grid column index that ColumnToRowColIndex gives for the
        /// name. The row index it also returns and the to argument play no part in the resize.
        /// </summary>
        public void ResizeColumn(object fromColumn,int to,int width)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    if(gridGGC.Visible==false) gridGGC.Visible = true;
                    int rowIndex, colIndex;
                    string colname;
                    colname = System.Convert.ToString(fromColumn);
                    gridGGC.TableDescriptor.ColumnToRowColIndex(colname, out rowIndex, out colIndex);
                    gridGGC.TableModel.ColWidths[colIndex] = width;
                }
                ReplayReportStep("ResizeColumn", EventStatus.EVENT_STATUS_PASSED,new object[]{fromColumn,to,width});

            }
            catch (System.Exception)
            {
                ReplayReportStep("ResizeColumn", EventStatus.EVENT_STATUS_FAILED,new object[]{fromColumn,to,width});
            }
        }

        /// <summary>
        /// fromRow is used as the TableModel row index it was recorded as, and only that one row is
        /// resized.
        /// </summary>
        public void ResizeRow(int fromRow,int to,int height)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    if(gridGGC.Visible==false) gridGGC.Visible = true;
                    gridGGC.TableModel.RowHeights[fromRow] = height;					
                }
                ReplayReportStep("ResizeRow", EventStatus.EVENT_STATUS_PASSED,new object[]{fromRow,to,height});
            }
            catch (System.Exception)
            {
                ReplayReportStep("ResizeRow", EventStatus.EVENT_STATUS_FAILED,new object[]{fromRow,to,height});
            }
        }

        public void SelectRange(string range,int top,int left, int bottom, int right)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    if(gridGGC.Visible==false) gridGGC.Visible = true;
                    // Existing selections are cleared first, so only the replayed range is
                    // selected afterwards; the range string is only reported.
                    gridGGC.TableControl.Selections.Clear();
                    gridGGC.TableControl.Selections.SelectRange(GridRangeInfo.Cells(top,left,bottom,right),true);
                }
                ReplayReportStep("SelectRange", EventStatus.EVENT_STATUS_PASSED,new object[]{range,top, left,bottom,right});
            }
            catch (System.Exception)
            {
                ReplayReportStep("SelectRange", EventStatus.EVENT_STATUS_FAILED,new object[]{range,top,left,bottom,right});
            }
        }

        public void SelectRecord(object RecordIndex,string status)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    if(gridGGC.Visible==false) gridGGC.Visible = true;
                    gridGGC.Focus();
                    int recIndex;
                    // A status other than "Add" or "Remove" changes nothing.
                    recIndex = System.Convert.ToInt32 (RecordIndex);
                    // The index was recorded among the unsorted records, and each recorded add or
                    // remove changes only that record's selection.
                    if(status=="Add")
                        gridGGC.Table.SelectedRecords.Add(gridGGC.Table.UnsortedRecords[recIndex]);
                    else if(status=="Remove")
                        gridGGC.Table.SelectedRecords.Remove (gridGGC.Table.UnsortedRecords[recIndex]);
                    // The passed report sits inside the type check, so no step is reported at all
                    // when SourceControl is not the grid.
                    ReplayReportStep("SelectRecord", EventStatus.EVENT_STATUS_PASSED,new object[]{RecordIndex,status});
                }
            }
            catch (System.Exception)
            {
                ReplayReportStep("SelectRecord", EventStatus.EVENT_STATUS_FAILED,new object[]{RecordIndex,status});
            }
        }

        /// <summary>
        /// For a single-table path, the record and its row index come from the top-level table;
        /// otherwise setcell walks the path. The cell style for that row and column is fetched so
        /// that placedata can decode the value by cell type.
        /// </summary>
        public void SetCellData(object row,object col, string str)
        {
            try
            {

                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    string colname;
                    colname = System.Convert.ToString(col);
                    if(gridGGC.Visible==false) gridGGC.Visible = true;
                    gridGGC.Focus();
                    int recordNumber, tableNumber, rowIndex;
                    string remainString;
                    recordNumber = returnrecord(row.ToString());
                    tableNumber = nexttable(row.ToString());
                    remainString = remainingstring(row.ToString());
                    rowIndex = 0;
                    if(IsSingleTable (row.ToString()))
                    {
                        Record record = null;
                        // -1 selects the last record: the loop keeps overwriting rowIndex, so
                        // afterwards it holds the Elements index of the last Record element. If
                        // there is none, rowIndex stays 0, and the cast of element 0 throws unless
                        // it is a record, which reports the step as failed.
                        if (recordNumber == -1)
                        {
                            foreach (Element element in gridGGC.Table.Elements)
                            {
                                if (element.Kind == DisplayElementKind.Record)
                                    rowIndex = gridGGC.Table.Elements.IndexOf(element);
                            }
                            record = (Record)gridGGC.Table.Elements[rowIndex];
                        }
                        else
                        {
                            // The index recordpath wrote is used in Table.Records, and the row
                            // index is the position of that record in Table.Elements.
                            record = gridGGC.Table.Records[recordNumber];
                            rowIndex = gridGGC.Table.Elements.IndexOf(record);
                        }
                        int colIndex;
                        // The column name becomes a field index and then a grid column index
                        // before the style lookup.
                        colIndex = gridGGC.TableDescriptor.NameToField(colname);
                        colIndex = gridGGC.TableDescriptor.FieldToColIndex(colIndex);
                        GridTableCellStyleInfo style = gridGGC.Table.GetTableCellStyle(rowIndex,colIndex);
                        placedata(gridGGC.TableControl, style, record, colname, str);
                    }
                    else
                    {
                        // For a nested path, the first segment picks the top-level record and the
                        // nested table, and setcell walks the rest. For "2;1:3" that is
                        // NestedTables[1] of record 2, with "1:3" left to walk.
                        NestedTable nt = gridGGC.Table.Records[recordNumber].NestedTables[tableNumber]; 
                        setcell(nt,remainString,colname,str);
                    }
                }
                ReplayReportStep("SetCellData", EventStatus.EVENT_STATUS_PASSED,new object[]{row,col,str});
            }
            catch (System.Exception)
            {
                ReplayReportStep("SetCellData", EventStatus.EVENT_STATUS_FAILED,new object[]{row,col,str});
            }
        }

        /// <summary>
        /// Decodes the row path as SetCellData does. The -1 form moves to the last record element,
        /// and nested paths are walked by iteratecurrentcell, which moves the current cell of the
        /// nested table's own control.
        /// </summary>
        public void SetCurrentCell(object row , object col)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    
                    int recordNumber, tableNumber;
                    string remainString;
                    recordNumber = returnrecord(row.ToString());
                    tableNumber= nexttable(row.ToString());
                    remainString = remainingstring(row.ToString());
                    int rowIndex = 0;
                    if(IsSingleTable(row.ToString()))
                    {
                        if (recordNumber == -1)
                        {
                            foreach (Element element in gridGGC.Table.Elements)
                            {
                                if (element.Kind == DisplayElementKind.Record)
                                    rowIndex = gridGGC.Table.Elements.IndexOf(element);
                            }
                        }
                        else
                        {
                            Record record = gridGGC.Table.Records[recordNumber];
                            rowIndex = gridGGC.Table.Elements.IndexOf(record);
                        }
                        int colIndex;
                        colIndex = gridGGC.TableDescriptor.NameToField(col.ToString());
                        colIndex = gridGGC.TableDescriptor.FieldToColIndex(colIndex);
                        gridGGC.Focus();
                        gridGGC.TableControl.CurrentCell.MoveTo(rowIndex,colIndex);
                    }
                    else
                    {
                        NestedTable nt = gridGGC.Table.Records[recordNumber].NestedTables[tableNumber]; 
                        iteratecurrentcell(nt,remainString,col.ToString());
                    }
                    // As in SelectRecord, the passed report is inside the type check, so nothing
                    // is reported when SourceControl is not the grid.
                    ReplayReportStep("SetCurrentCell", EventStatus.EVENT_STATUS_PASSED,new object[]{row,col});
                }
            }
            catch (System.Exception)
            {
                ReplayReportStep("SetCurrentCell", EventStatus.EVENT_STATUS_FAILED,new object[]{row,col});
            }
        }

        public void SetScrollPosition(int vScrollPosition,int hScrollPosition)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    if(gridGGC.Visible==false) gridGGC.Visible = true;
                    // Values are written as recorded, vertical first, in the same order
                    // GGCScrollBar_ValueChanged records them.
                    gridGGC.TableControl.VScrollBar.Value = vScrollPosition;
                    gridGGC.TableControl.HScrollBar.Value = hScrollPosition;
                }
                ReplayReportStep("SetScrollPosition", EventStatus.EVENT_STATUS_PASSED,new object[]{vScrollPosition,hScrollPosition});
            }
            catch (System.Exception)
            {
                ReplayReportStep("SetScrollPosition", EventStatus.EVENT_STATUS_FAILED,new object[]{vScrollPosition,hScrollPosition});
            }
        }

        public void SortColumn(object col, string sortBehavior)
        {
            try
            {
                PrepareForReplay((uint)int.MaxValue);
                if(SourceControl is SyncGridGroupingControl)
                {
                    SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                    string colname = System.Convert.ToString(col);
                    if(gridGGC.Visible==false) gridGGC.Visible = true;
                    // Existing sorts are cleared first, so after replay only this column is
                    // sorted. Any behavior other than "Ascending", including "Descending", sorts
                    // descending.
                    gridGGC.TableDescriptor.SortedColumns.Clear();
                    if(sortBehavior=="Ascending")
                        gridGGC.TableDescriptor.SortedColumns.Add(colname,ListSortDirection.Ascending );
                    else
                        gridGGC.TableDescriptor.SortedColumns.Add(colname,ListSortDirection.Descending );
                }
                ReplayReportStep("SortColumn", EventStatus.EVENT_STATUS_PASSED,new object[] {col,sortBehavior});
            }
            catch (System.Exception)
            {
                ReplayReportStep("SortColumn", EventStatus.EVENT_STATUS_FAILED,new object[]{col,sortBehavior});
            }
        }	 		    
        #endregion

        #region "Secondary Methods"

        /// <summary>
        /// Returns 0 when SourceControl is not the grid, and otherwise the table model's column
        /// count. Reading it can also make a hidden grid visible.
        /// </summary>
        public int GetColumnCount()
        {
            int result = 0;
            if(SourceControl is SyncGridGroupingControl)
            {
                SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                if(gridGGC.Visible==false) gridGGC.Visible = true;
                result = gridGGC.TableModel.ColCount;
            }
            return result;
        } 

        public object GetCellData(object row, object col)
        {
            // A boxed 0 is returned when SourceControl is not the grid.
            object result = 0;
            int rowIndex, colIndex, tempIndex;
            string colname;

            if(SourceControl is SyncGridGroupingControl)
            {
                rowIndex = System.Convert.ToInt32 (row);
                colname = System.Convert.ToString (col);
                SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                if(gridGGC.Visible==false) gridGGC.Visible = true;
                // Only the column index from ColumnToRowColIndex is used; it is already a grid
                // column index. The row is taken as a display row index of the top-level table.
                gridGGC.TableDescriptor.ColumnToRowColIndex(colname, out tempIndex,out colIndex);
                GridTableCellStyleInfo currentStyle = gridGGC.Table.GetTableCellStyle(rowIndex,colIndex);
                result = currentStyle.CellValue;
            }
            return result;
        }

        /// <summary>
        /// Same pattern as GetColumnCount, with the table model's row count.
        /// </summary>
        public int GetRowCount()
        {
            int result = 0;
            if(SourceControl is SyncGridGroupingControl)
            {
                SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
                if(gridGGC.Visible==false) gridGGC.Visible = true;
                result = gridGGC.TableModel.RowCount;
            }
            return result;
        }

        #endregion
        #region "private auxilliary methods"

        /// <summary>
        /// Walks one path segment per call. While remainString is not empty, it steps into
        /// NestedTables[nextTable] of record recordNumber and recurses with the rest. At the last
        /// segment, it finds the row in the child table's NestedElements and moves the current cell
        /// of that child table's own GridTableControl. For example, with tbl as nested table 1 of
        /// record 2 and path "1:3", returnrecord gives 3 and remainString is empty, so the current
        /// cell moves to the row of record 3.
        /// </summary>
        private void iteratecurrentcell(NestedTable tbl,string path,string column)
        {
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
            int tableNumber;
            int recordNumber,rowIndex;
            string remainString;
            int nextTable;
            if(path!="")
            {
                tableNumber = returntable (path);
                recordNumber = returnrecord (path);
                remainString = remainingstring (path);
                nextTable = nexttable(path);
                rowIndex = 0;
                if(remainString=="")
                {
                    // -1 means the last record element of the child table, found by the same
                    // overwrite loop as in SetCellData.
                    if(recordNumber == -1)
                    {
                        foreach(Element element in tbl.ChildTable.NestedElements)
                        {
                            if(element.Kind == DisplayElementKind.Record)
                                rowIndex = tbl.ChildTable.NestedElements.IndexOf(element);
                        }
                    }
                    else
                    {
                        Record record = tbl.Records[recordNumber];
                        rowIndex = tbl.ChildTable.NestedElements.IndexOf(record);
                    }
                    // The column is mapped with the descriptor of the child table, looked up by
                    // the child table's name, not with the top-level descriptor.
                    GridTableDescriptor nest =  gridGGC.GetTableDescriptor ( tbl.ChildTable.Name);
                    int colind = nest.NameToField (column);
                    colind = nest.FieldToColIndex(colind);
                    GridTableControl gc = gridGGC.GetTableControl(tbl.ChildTable.Name);
                    gc.CurrentCell.MoveTo(rowIndex,colind);
                }
                else
                {
                    // For "1:3;4", this steps into NestedTables[0] of record 3, because nexttable
                    // finds no prefix on "4", and then recurses with "4".
                    tbl = tbl.Records[recordNumber].NestedTables[nextTable]; 
                    iteratecurrentcell(tbl,remainString,column);
                }
            }
        }

        /// <summary>
        /// Walks the path the same way as iteratecurrentcell, but at the last segment it writes the
        /// value through placedata, using the child table's control and the view style of the
        /// target cell.
        /// </summary>
        private void setcell(NestedTable tbl,string path,string column, string str)
        {
            SyncGridGroupingControl gridGGC = (SyncGridGroupingControl)SourceControl;
            int tableNumber;
            int recordNumber,rowIndex;
            string remainString;
            int nextTable;
            if(path!="")
            {               
                tableNumber = returntable(path);
                recordNumber = returnrecord(path);
                remainString = remainingstring(path);
                nextTable = nexttable (path);
                rowIndex = 0;
                if(remainString=="")
                {
                    if(recordNumber == -1)
                    {
                        foreach(Element element in tbl.ChildTable.NestedElements)
                        {
                            if(element.Kind == DisplayElementKind.Record)
                                rowIndex = tbl.ChildTable.NestedElements.IndexOf(element);
                        }
                    }
                    else
                    {
                        Record record = tbl.Records[recordNumber];
                        rowIndex = tbl.ChildTable.NestedElements.IndexOf(record);
                    }
                    GridTableDescriptor nest =  gridGGC.GetTableDescriptor ( tbl.ChildTable.Name);
                    int colind = nest.NameToField (column);
                    colind = nest.FieldToColIndex(colind);
                    GridTableControl gc = gridGGC.GetTableControl(tbl.ChildTable.Name);
                    Record r = tbl.Records[recordNumber];
                    GridTableCellStyleInfo style1 = gc.GetTableViewStyleInfo(rowIndex,colind);
                    placedata(gc,style1,r,column,str);
                }
                else
                {
                    tbl = tbl.Records[recordNumber].NestedTables[nextTable]; 
                    setcell(tbl,remainString,column,str);
                }
            }
        }

        /// <summary>
        /// Writes one value into a record between BeginEdit and EndEdit and decodes it the same way
        /// AcceptedChanges encoded it. A check box value that is not "true", "false" or
        /// "indetermined" writes nothing. A combo box value must be an integer index that is valid
        /// in the list of the record's cell.
        /// </summary>
        private void placedata (GridTableControl tableControl, GridStyleInfo style, Record record, string column, string thedata)
        {
            // The write happens between record.BeginEdit and record.EndEdit. EndEdit still runs
            // when the check box or combo box case writes nothing.
            record.BeginEdit();
            if(style.CellType=="CheckBox")
            {
                if(thedata == "true")
                    record.SetValue(column,style.CheckBoxOptions.CheckedValue);
                else if(thedata=="false")
                        record.SetValue(column,style.CheckBoxOptions.UncheckedValue);
                else if(thedata =="indetermined")
                        record.SetValue(column,style.CheckBoxOptions.IndetermValue);
            }
            else if(style.CellType =="Currency" ||style.CellType=="MaskEdit"||style.CellType=="OriginalTextBox" )
                    record.SetValue(column,thedata);
            else if(style.CellType =="ComboBox")
                {
                    // int.Parse throws FormatException for text that is not an integer, and the
                    // whole SetCellData step is then reported as failed.
                    int val = int.Parse(thedata);
                    // The combo list comes from the renderer of the table control's current cell,
                    // so the record's cell in that column is made current first.
                    tableControl.CurrentCell.MoveTo(tableControl.Table.DisplayElements.IndexOf(record),tableControl.TableDescriptor.FieldToColIndex(tableControl.TableDescriptor.NameToField(column)));
                    GridCurrentCell gCell = tableControl.CurrentCell;
                    GridComboBoxCellRenderer comboRen = gCell.Renderer as GridComboBoxCellRenderer;
                    // If the current cell has no combo renderer, no value is written.
                    if (comboRen != null)
                    {
                        record.SetValue(column, comboRen.ListBoxPart.Items[val]);
                    }
                }
            else 
                record.SetValue(column,thedata);
            record.EndEdit();
        }

        private bool IsSingleTable (string path )
        {
            // A path is single only when it has neither ';' nor ':'. For example, "4" and "-1" are
            // single, while "2;3" and "1:3" are not and go through the nested walkers.
            if(path.IndexOf(";")==-1 ? path.IndexOf(":")==-1 :false)
                return true;

            else
                return false;

        }

        /// <summary>
        /// Same recursive walk as iteratecurrentcell. It ends by making the target record current
        /// and setting IsExpanded to the given value, and an empty path does nothing.
        /// </summary>
        private void expandcollapse(NestedTable tbl,string path, bool expand)
        {
            int tableNumber;
            int recordNumber;
            string remainString;
            int nextTable;
            if(path!="")
            {
                tableNumber = returntable(path);
                recordNumber = returnrecord(path);
                remainString= remainingstring(path);
                nextTable = nexttable(path);
                if(remainString=="")
                {
                    tbl.Records[recordNumber].SetCurrent();
                    tbl.Records[recordNumber].IsExpanded = expand;
                }
                else
                {
                    tbl = tbl.Records[recordNumber].NestedTables[nextTable]; 
                    expandcollapse(tbl,remainString,expand);
                }
            }
        }

        /// <summary>
        /// Reads the table prefix of the first segment when the path contains ';', and otherwise
        /// returns 0. For example, "1:3;4" gives 1, "2;3" gives 0 and "1:3" gives 0. Throws
        /// FormatException if the prefix is not an integer.
        /// </summary>
        private int returntable(string path )
        {
            if(path.IndexOf(";")!=-1)
            {
                path = path.Substring(0,path.IndexOf(";"));
                if(path.IndexOf(":") != -1)
                    path = path.Substring(0,path.IndexOf(":"));
                else 
                    path = "0";
            }
            else path="0";

            return  int.Parse(path);
        }

        /// <summary>
        /// Reads the record index from the first path segment, which is the text before the first
        /// ';'. If the segment has a "table:" prefix, only the part after ':' is used. For example,
        /// "2;1:3" gives 2, and "1:3" gives 3. Throws FormatException if that part is not an
        /// integer.
        /// </summary>
        private int returnrecord(string path)
        {
            if(path.IndexOf(";")!=-1)
                path = path.Substring(0,path.IndexOf(";"));
            if(path.IndexOf(":") !=-1)
                path = path.Substring(path.IndexOf(":")+1, path.Length-(path.IndexOf(":")+1));
            // For "-1" this gives -1, which the replay methods read as the last record.
            return int.Parse(path);		  
        }

        /// <summary>
        /// Gives the table index used to step into the next nesting level: the "table:" prefix of
        /// the segment after the first ';', or 0. For example, "2;1:3" gives 1, and "2;3" gives 0.
        /// The replay methods and the recursive walkers use it together with returnrecord for each
        /// segment.
        /// </summary>
        private int nexttable(string path)
        {
            if(path.IndexOf(";")!=-1)
            {
                path = path.Substring(path.IndexOf(";")+1,path.Length-path.IndexOf(";")-1);
                if(path.IndexOf(";")!=-1)
                    path = path.Substring(0,path.IndexOf(";"));
                if(path.IndexOf(":") != -1)
                    path= path.Substring(0,path.IndexOf(":"));
                else 
                    path="0";
            }
            else
            {
                // With no ';', the prefix of the path itself is used, so "1:3" gives 1 and "4"
                // gives 0.
                if(path.IndexOf(":") != -1)
                    path = path.Substring(0,path.IndexOf(":"));
                else 
                    path="0";
            }
            return int.Parse(path);
        }

        /// <summary>
        /// Drops the first segment: "2;1:3;4" gives "1:3;4". A path with no ';' gives the empty
        /// string, which stops the recursive walkers.
        /// </summary>
        private string remainingstring(string path)
        {
            if(path.IndexOf(";")!=-1)
                return (path.Substring(path.IndexOf(";")+1, path.Length-(path.IndexOf(";")+1)));
            return "";
        } 

        #endregion
    }
}
