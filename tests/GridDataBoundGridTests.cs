/*
 * Tests for a grid bound to a DataTable. Edits made by clicks or by the server land in the table
 * rows, and header clicks record sorts according to SortBehavior. Successful replays print lines
 * that start with "General", and failed ones lines that start with "Failed". Bound rebuilds the
 * table and the grid each time, so each call starts unsorted with Ann, Bob and Cid, and grid row r
 * shows people.Rows[r - 1] until a sort or delete changes the order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Xunit;
using Srv = Syncfusion.TestStudio.Grid;

namespace TestStudio.Tests
{
    public class GridDataBoundGridTests : UiTest
    {
        GridDataBoundGrid grid;
        /// <summary>
        /// Kept so that assertions can read the bound rows directly and check where a grid edit
        /// landed.
        /// </summary>
        DataTable people;

        /// <summary>A grid bound to Name, Age and Member of Ann (34, a member), Bob (27) and Cid (45, a member).</summary>
        Srv.GridDataBoundGrid Bound(GridSortBehavior sort = GridSortBehavior.DoubleClick)
        {
            people = new DataTable();
            people.Columns.Add("Name", typeof(string));
            people.Columns.Add("Age", typeof(int));
            people.Columns.Add("Member", typeof(bool));
            people.Rows.Add("Ann", 34, true);
            people.Rows.Add("Bob", 27, false);
            people.Rows.Add("Cid", 45, true);
            // The caller picks SortBehavior, which decides whether one click or a double click on
            // a header sorts.
            grid = new GridDataBoundGrid { Name = "gridDataBoundGrid1", Size = new Size(400, 200), SortBehavior = sort, DataSource = people };
            return Serve<Srv.GridDataBoundGrid>(grid);
        }

        Point At(int row, int col)
        {
            return grid.ViewLayout.ClientRowColToPoint(row, col) + new Size(5, 5);
        }

        static string[] Lines(params string[] steps)
        {
            // Every occurrence of "grid " is replaced, so expected text must not contain "grid "
            // anywhere else.
            return steps.Select(step => step.Replace("grid ", "gridDataBoundGrid1 ")).ToArray();
        }

        [Fact]
        public void RecordsAnEditAndReplaysIt()
        {
            Bound();
            // Column 3 is the bool Member column. One click records a whole edit and makes Bob
            // (grid row 2, Rows[1]) a member.
            Assert.Equal(Lines("grid SetCurrentCell 2, 3", "grid CellClick 2, 3, \"Left\"", "grid BeginEdit", "grid SetCellData 2, 3, \"true\"", "grid EndEdit"),
                Printed(() => Click(grid, At(2, 3))));
            Assert.Equal(true, people.Rows[1]["Member"]);

            var server = Bound();
            server.ReleaseEventListener();
            // Four calls print three lines: the replayed BeginEdit prints nothing here.
            Assert.Equal(Lines("General grid SetCurrentCell 2, 3", "General grid SetCellData 2, 3, \"true\"", "General grid EndEdit"), Printed(() =>
            {
                server.SetCurrentCell(2, 3);
                server.BeginEdit();
                server.SetCellData(2, 3, "true");
                server.EndEdit();
            }));
            Assert.Equal(true, people.Rows[1]["Member"]);
        }

        [Fact]
        public void SetCellDataWritesEachCellTypeItsOwnWay()
        {
            var server = Bound();
            var values = new List<object>();
            foreach (string word in new[] { "false", "true", "indetermined" })
            {
                // In the bool column, "false", "true" and "indetermined" store false, true and
                // DBNull.
                server.SetCellData(1, 3, word);
                values.Add(people.Rows[0]["Member"]);
            }
            Assert.Equal(new object[] { false, true, DBNull.Value }, values);

            // A plain text cell is written as given, and the step is reported.
            Assert.Equal(Lines("General grid SetCellData 1, 1, \"Zed\""), Printed(() => server.SetCellData(1, 1, "Zed")));
            Assert.Equal("Zed", people.Rows[0]["Name"]);

            // This combo box has no items. "first" is not an index, so the step fails quietly.
            grid.Model[2, 1].CellType = "ComboBox";
            string[] printed = null;
            Assert.Equal(0, MessageBoxes(() => printed = Printed(() => server.SetCellData(2, 1, "first"))));
            Assert.Equal(Lines("Failed grid SetCellData 2, 1, \"first\""), printed);
        }

        [Fact]
        public void HeaderClicksRecordSortsPerSortBehavior()
        {
            Bound(GridSortBehavior.SingleClick);
            // With SingleClick, one click on the Age header records a sort and puts Bob (27)
            // first.
            Assert.Equal(Lines("grid SortColumn 2, \"SingleClick\""), Printed(() => Click(grid, At(0, 2))));
            Assert.Equal("Bob", grid.Model[1, 1].CellValue);
            // The first click of the double click sorts again, now with Cid (45) first, and the
            // second click is recorded as a CellDoubleClick.
            Assert.Equal(Lines("grid SortColumn 2, \"SingleClick\"", "grid CellDoubleClick 0, 2"), Printed(() => Click(grid, At(0, 2), twice: true)));
            Assert.Equal("Cid", grid.Model[1, 1].CellValue);

            Bound();
            // With DoubleClick, the first click records only a CellClick, and the double click
            // sorts so Bob comes first.
            Assert.Equal(Lines("grid CellClick 0, 2, \"Left\"", "grid SortColumn 2, \"DoubleClick\""), Printed(() => Click(grid, At(0, 2), twice: true)));
            Assert.Equal("Bob", grid.Model[1, 1].CellValue);
            // A double click on a body cell records no sort.
            Assert.Equal(Lines("grid SetCurrentCell 3, 1", "grid CellClick 3, 1, \"Left\"", "grid CellDoubleClick 3, 1"),
                Printed(() => Click(grid, At(3, 1), twice: true)));
        }

        [Fact]
        public void ReplaysSortsDeletesExpandsMovesResizesAndScrolls()
        {
            var server = Bound();
            Assert.Equal(Lines("General grid SortColumn 2, \"SingleClick\""), Printed(() => server.SortColumn(2, "SingleClick")));
            // Sorting again reverses the order, so Cid (45) comes first.
            server.SortColumn(2, "SingleClick");
            Assert.Equal("Cid", server.GetCellData(1, 1));

            // Deletes one row from row 1, which removes Cid and leaves Ann and Bob.
            Assert.Equal(Lines("grid DeleteRow 1, 1", "General grid DeleteRow 1, 1"), Printed(() => server.DeleteRow(1, 1)));
            Assert.Equal(2, server.GetRowCount());
            Assert.Equal(Lines("grid ExpandRow 2", "General grid ExpandRow 2"), Printed(() => server.ExpandRow(2)));
            Assert.Equal(Lines("grid CollapseRow 2", "General grid CollapseRow 2"), Printed(() => server.CollapseRow(2)));

            Assert.Equal(Lines("grid MoveColumn 1, 1, 3", "General grid MoveColumn 1, 1, 3"), Printed(() => server.MoveColumn(1, 1, 3)));
            // The header row 0 holds the column names. Moving Name to position 3 leaves Ann, now
            // in row 1, under column 3.
            Assert.Equal(new object[] { "Age", "Member", "Name", "Ann" }, new[] { server.GetCellData(0, 1), server.GetCellData(0, 2), server.GetCellData(0, 3), server.GetCellData(1, 3) });
            Assert.Equal(Lines("grid ResizeColumn 2, 2, 80", "General grid ResizeColumn 2, 2, 80"), Printed(() => server.ResizeColumn(2, 2, 80)));
            Assert.Equal(Lines("grid ResizeRow 1, 1, 30", "General grid ResizeRow 1, 1, 30"), Printed(() => server.ResizeRow(1, 1, 30)));
            Assert.Equal(Lines("grid SetCurrentCell 2, 2", "General grid SetCurrentCell 2, 2"), Printed(() => server.SetCurrentCell(2, 2)));
            Assert.Equal(Lines("grid SetScrollPosition 1, 0", "General grid SetScrollPosition 1, 0"), Printed(() => server.SetScrollPosition(1, 0)));

            string formula, value;
            // A bound cell holds no formula.
            Assert.False(server.IsFormulaCell(1, 1, out formula, out value));
            Assert.Equal(3, server.GetColumnCount());
        }

        [Fact]
        public void SelectRangeRecordsAndReplaysEachKind()
        {
            var server = Bound();
            // Contains is used because the drag also prints other lines.
            Assert.Contains(Lines("grid SelectRange \"R1C1:R2C2\", 1, 1, 2, 2")[0], Printed(() => Drag(grid, At(1, 1), At(2, 2))));
            Printed(() => Click(grid, At(1, 3)));
            // From the current cell (1, 3), Shift+Left extends the selection to (1, 2).
            Assert.Equal(Lines("grid SelectRange \"R1C2:R1C3\", 1, 2, 1, 3"), Printed(() => Key(grid, Keys.Shift | Keys.Left)));

            var selected = new List<string>();
            grid.Model.SelectionChanged += (sender, e) => selected.Add(e.Reason + " " + e.Range);
            Assert.Equal(Lines("General grid SelectRange \"R1:R2\", 1, 0, 2, 0"), Printed(() =>
            {
                server.SelectRange("R1C1:R1C2", 1, 1, 1, 2);
                server.SelectRange("C2:C3", 0, 2, 0, 3);
                server.SelectRange("R1:R2", 1, 0, 2, 0);
            }).Skip(2));
            // Each replayed range first clears the one before it, starting with the range selected
            // by the keyboard.
            Assert.Equal(new[] { "Clear R1C2:R1C3", "SelectRange R1C1:R1C2", "Clear R1C1:R1C2", "SelectRange C2:C3", "Clear C2:C3", "SelectRange R1:R2" }, selected);
        }
    }
}
