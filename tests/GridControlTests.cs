/*
 * Tests that drive a grid with simulated mouse and keyboard input and with a typed server object,
 * then compare the lines printed during each action with the expected lines. A recorded line names
 * the control, the step and its arguments. When a step is replayed, a line with "Passed" or
 * "Failed" in front is printed for it. Each test first calls Sample or Numbers; both set the grid
 * field that At and the direct cell checks read, so one of them must run before either is used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Xunit;
using Srv = Syncfusion.TestStudio.Grid;

namespace TestStudio.Tests
{
    public class GridControlTests : UiTest
    {
        /// <summary>
        /// Set by Sample or Numbers. At and every assertion that reads a cell straight off the
        /// control use whichever grid was built last.
        /// </summary>
        GridControl grid;

        /// <summary>The sample window as its program creates it, its grid served.</summary>
        Srv.GridControl Sample()
        {
            // The form is shown and DoEvents lets it process its pending messages before the grid
            // is looked up by the name "gridControl1".
            var form = new TestingGridControl.Form1();
            form.Show();
            Application.DoEvents();
            grid = (GridControl)form.Controls["gridControl1"];
            return Attach<Srv.GridControl>(grid);
        }

        /// <summary>A 6 x 6 grid whose cell (r, c) holds r * 10 + c.</summary>
        Srv.GridControl Numbers()
        {
            // The cells hold ints, so GetCellData later returns boxed ints. For example, row 1,
            // column 2 holds 12. Index 0 stays free for the headers.
            grid = new GridControl { Name = "gridControl1", Size = new Size(500, 300), RowCount = 6, ColCount = 6 };
            for (int r = 1; r <= 6; r++)
                for (int c = 1; c <= 6; c++)
                    grid[r, c].CellValue = r * 10 + c;
            return Serve<Srv.GridControl>(grid);
        }

        Point At(int row, int col)
        {
            // Moves the point 5 pixels right and down from the point the layout gives for the
            // cell, so a simulated click falls inside the cell.
            return grid.ViewLayout.ClientRowColToPoint(row, col) + new Size(5, 5);
        }

        [Fact]
        public void SampleWindowShowsItsCells()
        {
            var server = Sample();
            string formula, value;
            // In the sample, cell (14, 8) holds a formula that sums E14:G14 and shows 8. Cell (14,
            // 5) is not a formula cell.
            Assert.True(server.IsFormulaCell(14, 8, out formula, out value));
            Assert.Equal("=Sum(E14:G14)", formula);
            Assert.Equal("8", value);
            Assert.False(server.IsFormulaCell(14, 5, out formula, out value));
            Assert.Equal("Present", server.GetCellData(4, 2));
            // The expected text uses the current culture's currency format, so the check holds
            // under any culture.
            Assert.Equal(456m.ToString("C"), grid[13, 1].FormattedText);
            Assert.Equal("(440-091-11_)", grid[16, 1].FormattedText);
            Assert.Equal(25, server.GetRowCount());
            Assert.Equal(9, server.GetColumnCount());
        }

        [Fact]
        public void RecordsAnEditAndReplaysIt()
        {
            Numbers();
            // Recording: the click makes (2, 3) current and records a CellClick. Typing begins the
            // edit, and Enter writes the text and ends the edit, giving five lines in that order.
            string[] recorded = Printed(() =>
            {
                Click(grid, At(2, 3));
                Type(grid, "abc");
                Key(grid, Keys.Enter);
            });
            Assert.Equal(new[]
            {
                "gridControl1 SetCurrentCell 2, 3", "gridControl1 CellClick 2, 3, \"Left\"", "gridControl1 BeginEdit",
                "gridControl1 SetCellData 2, 3, \"abc\"", "gridControl1 EndEdit"
            }, recorded);

            // A fresh grid starts the replay from the same numbers. After ReleaseEventListener
            // only the "Passed" lines appear, and replaying SetCurrentCell prints no CellClick.
            var server = Numbers();
            server.ReleaseEventListener();
            Assert.Equal(new[]
            {
                "Passed gridControl1 SetCurrentCell 2, 3", "Passed gridControl1 BeginEdit", "Passed gridControl1 SetCellData 2, 3, \"abc\"", "Passed gridControl1 EndEdit"
            }, Printed(() =>
            {
                server.SetCurrentCell(2, 3);
                server.BeginEdit();
                server.SetCellData(2, 3, "abc");
                server.EndEdit();
            }));
            Assert.Equal("abc", server.GetCellData(2, 3));
        }

        [Fact]
        public void SetCellDataWritesEachCellType()
        {
            var server = Sample();
            var values = new List<object>();
            foreach (string word in new[] { "true", "false", "indetermined", "maybe" })
            {
                // For the check box at (4, 2), "true" gives Present, "false" gives Absent, and
                // both "indetermined" and an unknown word such as "maybe" give Leave.
                server.SetCellData(4, 2, word);
                values.Add(grid[4, 2].CellValue);
            }
            Assert.Equal(new object[] { "Present", "Absent", "Leave", "Leave" }, values);
            // The currency cell takes the plain number 12 and shows it in its formatted form.
            Assert.Equal(new[] { "Passed gridControl1 SetCellData 13, 1, \"12\"" }, Printed(() => server.SetCellData(13, 1, "12")));
            Assert.Equal(12m.ToString("C"), grid[13, 1].FormattedText);

            grid[2, 2].CellType = "ComboBox";
            grid[2, 2].ChoiceList.AddRange(new[] { "red", "green", "blue" });
            server.SetCurrentCell(2, 2);
            // A combo box takes the index of an item in its ChoiceList: "2" picks the third item,
            // blue.
            server.SetCellData(2, 2, "2");
            Assert.Equal("blue", grid[2, 2].Text);
            string[] printed = null;
            // Item text is not an index, so the step prints a Failed line and shows no message
            // box.
            Assert.Equal(0, MessageBoxes(() => printed = Printed(() => server.SetCellData(2, 2, "green"))));
            Assert.Equal(new[] { "Failed gridControl1 SetCellData 2, 2, \"green\"" }, printed);
        }

        [Fact]
        public void AcceptedChangesRecordsWhatEachCellTypeReplays()
        {
            Sample();
            grid[2, 2].CellType = "ComboBox";
            grid[2, 2].ChoiceList.AddRange(new[] { "red", "green", "blue" });
            // Clicks the cell, types the text and presses Enter, then returns the one SetCellData
            // line printed. Single throws if there is no such line or more than one.
            Func<int, int, string, string> edit = (row, col, text) => Printed(() =>
            {
                Click(grid, At(row, col));
                Type(grid, text);
                Key(grid, Keys.Enter);
            }).Single(line => line.Contains("SetCellData"));

            // A click on a check box records the cell's new state as the word SetCellData accepts.
            // Here (4, 2) moves to Leave and is recorded as "indetermined".
            Assert.Equal("gridControl1 SetCellData 4, 2, \"indetermined\"", Printed(() => Click(grid, At(4, 2))).Single(line => line.Contains("SetCellData")));
            Assert.Equal("Leave", grid[4, 2].CellValue);
            Assert.Equal("gridControl1 SetCellData 4, 1, \"true\"", Printed(() => Click(grid, At(4, 1))).Single(line => line.Contains("SetCellData")));
            // The currency cell records its formatted text, not the 12 that was typed.
            Assert.Equal("gridControl1 SetCellData 13, 1, \"" + 12m.ToString("C") + "\"", edit(13, 1, "12"));
            Assert.Equal("gridControl1 SetCellData 10, 2, \"secret\"", edit(10, 2, "secret"));
            // The combo box records the index of the chosen item: green is 1.
            Assert.Equal("gridControl1 SetCellData 2, 2, \"1\"", edit(2, 2, "green"));
            Assert.Equal("gridControl1 SetCellData 1, 3, \"plain\"", edit(1, 3, "plain"));
            // Scrolls first so that At finds row 16 on screen. The typed digits are recorded as
            // the cell's formatted text.
            grid.VScrollBar.Value = 4;
            Assert.Equal("gridControl1 SetCellData 16, 1, \"(123-456-789)\"", edit(16, 1, "123456789"));

            // An edit committed because the grid loses the focus is stored, not recorded.
            Printed(() => Click(grid, At(16, 2)));
            // Only BeginEdit is printed. ValidateChildren commits the text, but no SetCellData or
            // EndEdit line follows.
            Assert.Equal(new[] { "gridControl1 BeginEdit" }, Printed(() =>
            {
                Type(grid, "kept");
                grid.FindForm().ValidateChildren();
            }));
            Assert.Equal("kept", grid[16, 2].Text);
        }

        [Fact]
        public void SelectRangeRecordsAndReplaysEachKind()
        {
            var server = Numbers();
            // A drag from (2, 2) to (3, 4) records the range text and its bounds in the order top,
            // left, bottom, right.
            Assert.Equal(new[] { "gridControl1 SelectRange \"R2C2:R3C4\", 2, 2, 3, 4" }, Printed(() => Drag(grid, At(2, 2), At(3, 4))).Where(l => l.Contains("SelectRange")));
            Printed(() => Click(grid, At(5, 5)));
            // Shift+Down from the current cell (5, 5) extends the selection down to (6, 5).
            Assert.Equal(new[] { "gridControl1 SelectRange \"R5C5:R6C5\", 5, 5, 6, 5" }, Printed(() => Key(grid, Keys.Shift | Keys.Down)));

            var selected = new List<string>();
            // Each reason and range is collected to show that every replayed SelectRange first
            // clears the selection before it.
            grid.SelectionChanged += (sender, e) => selected.Add(e.Reason + " " + e.Range);
            Printed(() =>
            {
                server.SelectRange("R1C1:R2C2", 1, 1, 2, 2);
                // Whole rows pass 0 for both columns and whole columns pass 0 for both rows,
                // matching the "R2:R3" and "C3:C4" texts.
                server.SelectRange("R2:R3", 2, 0, 3, 0);
                server.SelectRange("C3:C4", 0, 3, 0, 4);
            });
            Assert.Equal(new[] { "Clear R5C5:R6C5", "SelectRange R1C1:R2C2", "Clear R1C1:R2C2", "SelectRange R2:R3", "Clear R2:R3", "SelectRange C3:C4" }, selected);
        }

        [Fact]
        public void MovesInsertsRemovesResizesAndScrolls()
        {
            var server = Numbers();
            // Without ReleaseEventListener, a replayed step prints its recorded line and then its
            // Passed line.
            Assert.Equal(new[] { "gridControl1 MoveColumn 1, 1, 3", "Passed gridControl1 MoveColumn 1, 1, 3" }, Printed(() => server.MoveColumn(1, 1, 3)));
            // Row 1 starts as 11, 12, 13, 14. Moving one column from position 1 to position 3
            // gives 12, 13, 11, 14.
            Assert.Equal(new object[] { 12, 13, 11, 14 }, Enumerable.Range(1, 4).Select(c => server.GetCellData(1, c)));
            Assert.Equal(new[] { "gridControl1 MoveRow 1, 2, 4", "Passed gridControl1 MoveRow 1, 2, 4" }, Printed(() => server.MoveRow(1, 2, 4)));
            // Column 1 now holds 12, 22, 32, and so on down the rows. Moving rows 1 and 2 to start
            // at row 4 gives 32, 42, 52, 12, 22.
            Assert.Equal(new object[] { 32, 42, 52, 12, 22 }, Enumerable.Range(1, 5).Select(r => server.GetCellData(r, 1)));

            // This inserts one row at 2 and two columns at 1, giving 7 rows and 8 columns. The old
            // value 42 moves from (2, 1) to (3, 3).
            server.InsertRow(2, 1);
            server.InsertColumn(1, 2);
            Assert.Equal(new[] { 7, 8 }, new[] { server.GetRowCount(), server.GetColumnCount() });
            Assert.Equal(new object[] { "", "", 42 }, new[] { server.GetCellData(2, 3), server.GetCellData(3, 2), server.GetCellData(3, 3) });
            // Removes the inserted row together with the old row 12, then removes the two inserted
            // columns, so 42 and 52 head column 1.
            server.RemoveRow(1, 2);
            server.RemoveColumn(1, 2);
            Assert.Equal(new object[] { 42, 52 }, new[] { server.GetCellData(1, 1), server.GetCellData(2, 1) });

            // Columns 2 through 2 get width 90, which ColWidths[2] then shows.
            Assert.Equal(new[] { "gridControl1 ResizeColumn 2, 2, 90", "Passed gridControl1 ResizeColumn 2, 2, 90" }, Printed(() => server.ResizeColumn(2, 2, 90)));
            Assert.Equal(new[] { "gridControl1 ResizeRow 3, 3, 40", "Passed gridControl1 ResizeRow 3, 3, 40" }, Printed(() => server.ResizeRow(3, 3, 40)));
            Assert.Equal(90, grid.Model.ColWidths[2]);
            // Replaying the scroll prints the row step (2, 0) and then the column step (2, 1)
            // before the Passed line.
            Assert.Equal(new[] { "gridControl1 SetScrollPosition 2, 0", "gridControl1 SetScrollPosition 2, 1", "Passed gridControl1 SetScrollPosition 2, 1" },
                Printed(() => server.SetScrollPosition(2, 1)));
        }

        [Fact]
        public void ClicksLandOnTheirCellsThroughTheMouse()
        {
            var server = Sample();
            // Scrolls first, so the replayed clicks must find their cells at the points where they
            // now appear on screen.
            server.SetScrollPosition(3, 1);
            Assert.Equal(new[] { "gridControl1 SetCurrentCell 6, 3", "gridControl1 CellClick 6, 3, \"Left\"", "Passed gridControl1 CellClick 6, 3" },
                Printed(() => server.CellClick(6, 3, "Left")));
            Assert.Equal(new[] { 6, 3 }, new[] { grid.CurrentCell.RowIndex, grid.CurrentCell.ColIndex });
            // A right click prints no SetCurrentCell line.
            Assert.Equal(new[] { "gridControl1 CellClick 8, 4, \"Right\"", "Passed gridControl1 CellClick 8, 4" }, Printed(() => server.CellClick(8, 4, "Right")));
            Assert.Contains("gridControl1 CellDoubleClick 6, 3", Printed(() => server.CellDoubleClick(6, 3)));
            // Cell (7, 2) is a push button, so a left click on it records PushButtonClick as well.
            Assert.Equal(new[] { "gridControl1 PushButtonClick 7, 2", "Passed gridControl1 PushButtonClick 7, 2" }, Printed(() => server.PushButtonClick(7, 2)));
            Assert.Contains("gridControl1 PushButtonClick 7, 2", Printed(() => server.CellClick(7, 2, "Left")));
        }
    }
}
