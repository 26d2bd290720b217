/*
 * Tests for a grouping grid bound to a DataSet of Customers, each with nested Orders and,
 * optionally, nested Calls linked through relations. A record is named by a path string: the
 * top-level index, then ";" and the nested record index. When there are two relations, the nested
 * table index comes first with ":", as in "1;1:0". "-1" stands for the last top-level record. Shop
 * rebuilds the data and the grid on each call. Line and Lines expand the "grid " shorthand to the
 * control's name before lines are compared with what Printed returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Xunit;
using Record = Syncfusion.Grouping.Record;
using Srv = Syncfusion.TestStudio.Grid;

namespace TestStudio.Tests
{
    public class GridGroupingControlTests : UiTest
    {
        GridGroupingControl grid;
        /// <summary>
        /// Orders are added two per customer in Id order, so the orders of the customer at index k
        /// are Rows[2k] and Rows[2k + 1].
        /// </summary>
        DataTable customers, orders;

        /// <summary>Customers Ann, Bob (not Vip) and Cid, two orders each (CustomerOrders); with calls, one call each (CustomerCalls).</summary>
        Srv.GridGroupingControl Shop(bool calls = false)
        {
            var shop = new DataSet();
            customers = shop.Tables.Add("Customers");
            orders = shop.Tables.Add("Orders");
            customers.Columns.Add("Id", typeof(int));
            customers.Columns.Add("Name", typeof(string));
            customers.Columns.Add("Vip", typeof(bool));
            orders.Columns.Add("CustomerId", typeof(int));
            orders.Columns.Add("Product", typeof(string));
            orders.Columns.Add("Qty", typeof(int));
            DataTable talks = shop.Tables.Add("Calls");
            talks.Columns.Add("CustomerId", typeof(int));
            talks.Columns.Add("Topic", typeof(string));
            for (int i = 1; i <= 3; i++)
            {
                // Only Bob, with i equal to 2, is not Vip.
                customers.Rows.Add(i, new[] { "Ann", "Bob", "Cid" }[i - 1], i != 2);
                orders.Rows.Add(i, "P" + i + "a", i);
                // Customer i gets "Pia" with Qty i and "Pib" with Qty 2i. For customer 2 that is
                // P2a with 2 and P2b with 4.
                orders.Rows.Add(i, "P" + i + "b", 2 * i);
                // Calls rows are always added, but the table is related to the customers only when
                // calls is true.
                talks.Rows.Add(i, "T" + i);
            }
            shop.Relations.Add("CustomerOrders", customers.Columns["Id"], orders.Columns["CustomerId"]);
            if (calls)
                shop.Relations.Add("CustomerCalls", customers.Columns["Id"], talks.Columns["CustomerId"]);
            grid = new GridGroupingControl { Name = "gridGroupingControl1", Size = new Size(500, 400), DataSource = shop, DataMember = "Customers" };
            return Serve<Srv.GridGroupingControl>(grid);
        }

        static Point At(GridTableControl control, int row, int col)
        {
            // Takes the table control as an argument because each nested table has its own control
            // and layout.
            return control.ViewLayout.ClientRowColToPoint(row, col) + new Size(5, 5);
        }

        static string Line(string step)
        {
            return step.Replace("grid ", "gridGroupingControl1 ");
        }

        static string[] Lines(params string[] steps)
        {
            return steps.Select(Line).ToArray();
        }

        Record Top(int index)
        {
            // Reads the record at that position in the top-level table's Records.
            return grid.Table.Records[index];
        }

        [Fact]
        public void RecordsAnEditInANestedTableAndReplaysIt()
        {
            Shop();
            GridTableControl nested = grid.GetTableControl("CustomerOrders");
            // A point 6 pixels left of column 1 on Bob's row records a current cell on record "1",
            // an ExpandRecord for "1", and a CellClick named by its column.
            Assert.Equal(Lines("grid SetCurrentCell \"1\", \"Id\"", "grid ExpandRecord \"1\"", "grid CellClick 2, \"Id\", \"Left\""),
                Printed(() => Click(grid.TableControl, grid.TableControl.ViewLayout.ClientRowColToPoint(2, 1) + new Size(-6, 5))));
            string[] recorded = Printed(() =>
            {
                Click(nested, At(nested, 1, 2));
                Type(nested, "9");
                Key(nested, Keys.Enter);
            });
            // Path "1;0" is Bob's first order, which is orders.Rows[2]. Its Qty becomes 9.
            Assert.Equal(Lines("grid SetCurrentCell \"1;0\", \"Qty\"", "grid BeginEdit", "grid SetCellData \"1;0\", \"Qty\", \"9\"", "grid EndEdit"),
                recorded.Where(line => !line.Contains("CellClick")));
            Assert.Equal(9, orders.Rows[2]["Qty"]);

            var server = Shop();
            server.ReleaseEventListener();
            // After ReleaseEventListener only the Passed lines appear. The nested current cell
            // ends at row 1, column 2.
            Assert.Equal(Lines("Passed grid ExpandRecord \"1\"", "Passed grid SetCurrentCell \"1;0\", \"Qty\"", "Passed grid BeginEdit", "Passed grid SetCellData \"1;0\", \"Qty\", \"9\"", "Passed grid EndEdit"), Printed(() =>
            {
                server.ExpandRecord("1");
                server.SetCurrentCell("1;0", "Qty");
                server.BeginEdit();
                server.SetCellData("1;0", "Qty", "9");
                server.EndEdit();
            }));
            Assert.Equal(9, orders.Rows[2]["Qty"]);
            Assert.Equal(new[] { 1, 2 }, new[] { grid.GetTableControl("CustomerOrders").CurrentCell.RowIndex, grid.GetTableControl("CustomerOrders").CurrentCell.ColIndex });
        }

        [Fact]
        public void RecordPathsAreWrittenAndReadBack()
        {
            var server = Shop(calls: true);
            // Making a record current records its path and the column Id.
            Assert.Equal(Lines("grid SetCurrentCell \"2\", \"Id\""), Printed(() => Top(2).SetCurrent()));
            // Last is taken because the step may print more than one line.
            Assert.Equal(Line("grid SetCurrentCell \"0;1\", \"CustomerId\""), Printed(() => Top(0).NestedTables[0].Records[1].SetCurrent()).Last());
            // With two relations the table index comes first: the call of Bob is table 1, record 0.
            Assert.Equal(Line("grid SetCurrentCell \"1;1:0\", \"CustomerId\""), Printed(() => Top(1).NestedTables[1].Records[0].SetCurrent()).Last());
            // Expanding and collapsing record the whole path.
            Assert.Equal(Lines("grid ExpandRecord \"0;1\""), Printed(() => Top(0).NestedTables[0].Records[1].IsExpanded = true));
            // Skip(1) drops the line printed by the expand.
            Assert.Equal(Lines("grid CollapseRecord \"2;0\""), Printed(() =>
            {
                Top(2).NestedTables[0].Records[0].IsExpanded = true;
                Top(2).NestedTables[0].Records[0].IsExpanded = false;
            }).Skip(1));

            server.ReleaseEventListener();
            // The replayed path "1;1:0" makes Bob's call current, and column 1 in the
            // CustomerCalls control current, without any message box.
            Assert.Equal(0, MessageBoxes(() => server.SetCurrentCell("1;1:0", "Topic")));
            Assert.Equal(Top(1).NestedTables[1].Records[0], grid.Table.GetInnerMostCurrentElement());
            Assert.Equal(1, grid.GetTableControl("CustomerCalls").CurrentCell.ColIndex);
            server.ExpandRecord("0;1");
            Assert.True(Top(0).NestedTables[0].Records[1].IsExpanded);
            server.CollapseRecord("0;1");
            Assert.False(Top(0).NestedTables[0].Records[1].IsExpanded);
            server.ExpandRecord("2");
            Assert.True(Top(2).IsExpanded);
            // "-1" refers to the last top-level record, Cid.
            server.SetCurrentCell("-1", "Name");
            Assert.Equal(Top(2), grid.Table.GetInnerMostCurrentElement());
        }

        [Fact]
        public void SetCellDataWritesEachCellType()
        {
            var server = Shop();
            var vip = new List<object>();
            foreach (string word in new[] { "false", "true", "indetermined", "maybe" })
            {
                server.SetCellData("0", "Vip", word);
                vip.Add(customers.Rows[0]["Vip"]);
            }
            // Vip stores false, true, then DBNull for "indetermined" and also for the unknown word
            // "maybe".
            Assert.Equal(new object[] { false, true, DBNull.Value, DBNull.Value }, vip);
            server.SetCellData("1", "Name", "Bo");
            grid.Table.GetTableCellStyle(1, 1).CellType = "OriginalTextBox";
            // The cell type set to OriginalTextBox does not stop this write: "Anna" still lands in
            // Ann's row.
            server.SetCellData("0", "Name", "Anna");
            Assert.Equal(new object[] { "Anna", "Bo" }, new[] { customers.Rows[0]["Name"], customers.Rows[1]["Name"] });
            // -1 writes the last record's row.
            Assert.Equal(Lines("Passed grid SetCellData \"-1\", \"Name\", \"X\""), Printed(() => server.SetCellData("-1", "Name", "X")));
            Assert.Equal("X", customers.Rows[2]["Name"]);
            // "2;1" is Cid's second order, orders.Rows[5].
            server.SetCellData("2;1", "Product", "Hat");
            Assert.Equal("Hat", orders.Rows[5]["Product"]);

            GridStyleInfo combo = grid.Table.GetTableCellStyle(3, 1);
            combo.CellType = "ComboBox";
            combo.ChoiceList.AddRange(new[] { "Cy", "Cyd" });
            // The item comes from the combo box cell's own list, whichever cell was current.
            server.SetCurrentCell("0", "Id");
            // The value is an index into the combo box list, so "1" stores Cyd even though Id is
            // the current column.
            server.SetCellData("2", "Name", "1");
            Assert.Equal("Cyd", customers.Rows[2]["Name"]);
            string[] printed = null;
            // An item's text is not an index, so the step prints a Failed line and shows no
            // message box.
            Assert.Equal(0, MessageBoxes(() => printed = Printed(() => server.SetCellData("2", "Name", "Cy"))));
            Assert.Equal(Lines("Failed grid SetCellData \"2\", \"Name\", \"Cy\""), printed);
        }

        [Fact]
        public void GroupingAndSortingAreRecordedAndReplayed()
        {
            var server = Shop();
            // The recorded line ends with "Add", but the Passed line drops it.
            Assert.Equal(Lines("grid GroupBy \"Customers\", \"Vip\", \"Add\"", "Passed grid GroupBy \"Customers\", \"Vip\""), Printed(() => server.GroupBy("Customers", "Vip", "Add")));
            // Grouped by Vip, the elements after the first are the false group with Bob, then the
            // true group with Ann and Cid.
            Assert.Equal(new[] { "Group", "Record", "Group", "Record", "Record" }, grid.Table.DisplayElements.Skip(1).Select(e => e is Group ? "Group" : "Record"));
            // Grouping a nested descriptor directly records the relation name in place of the
            // table name.
            Assert.Equal(Lines("grid GroupBy \"CustomerOrders\", \"Product\", \"Add\""), Printed(() => grid.GetTableDescriptor("CustomerOrders").GroupedColumns.Add("Product")));
            Assert.Equal(Line("grid GroupBy \"Customers\", \"Vip\", \"Remove\""), Printed(() => server.GroupBy("Customers", "Vip", "Remove"))[0]);
            Assert.DoesNotContain(grid.Table.DisplayElements, e => e is Group);

            // A header click records its own column, and the direction the sort takes.
            string[] sorted = Printed(() => Click(grid.TableControl, At(grid.TableControl, 0, 1)));
            // A header click records a CellClick by column name and an ascending sort. A second
            // click sorts descending, so Cid comes first.
            Assert.Contains(Line("grid CellClick 0, \"Name\", \"Left\""), sorted);
            Assert.Contains(Line("grid SortColumn \"Name\", \"Ascending\""), sorted);
            Assert.Contains(Line("grid SortColumn \"Name\", \"Descending\""), Printed(() => Click(grid.TableControl, At(grid.TableControl, 0, 1))));
            Assert.Equal("Cid", server.GetCellData(1, "Name"));
            server.SortColumn("Name", "Ascending");
            Assert.Equal("Ann", server.GetCellData(1, "Name"));
            // "Down" sorts Id descending here, so Id 3 comes first.
            server.SortColumn("Id", "Down");
            Assert.Equal(3, server.GetCellData(1, "Id"));
        }

        [Fact]
        public void ExpandGroupIsRecordedAndReplayedByItsCategory()
        {
            var server = Shop();
            server.GroupBy("Customers", "Vip", "Add");
            // Group order follows Vip, so the last group is the true group.
            Group group = grid.Table.DisplayElements.OfType<Group>().Last();
            group.IsExpanded = false;
            // A group is found by its category text. "Maybe" matches no group and fails.
            Assert.Equal(Lines("grid ExpandGroup \"True\"", "Passed grid ExpandGroup \"True\""), Printed(() => server.ExpandGroup("True")));
            Assert.True(group.IsExpanded);
            Assert.Equal(Lines("Failed grid ExpandGroup \"Maybe\""), Printed(() => server.ExpandGroup("Maybe")));
        }

        [Fact]
        public void RecordsAndColumnsAreSelectedMovedAndResized()
        {
            var server = Shop();
            server.SelectRecord(0, "Add");
            // A further record joins the selection, and a remove takes off only its own record.
            Assert.Equal(Lines("grid SelectRecord 2, \"Add\"", "Passed grid SelectRecord 2, \"Add\""), Printed(() => server.SelectRecord(2, "Add")));
            Assert.Equal(Lines("grid SelectRecord 2, \"Remove\"", "Passed grid SelectRecord 2, \"Remove\""), Printed(() => server.SelectRecord(2, "Remove")));

            // Dragging the Vip header onto column 0 records the target by its column name, Id.
            Assert.Equal(Lines("grid MoveColumn \"Vip\", 0, \"Id\""), Printed(() => Drag(grid.TableControl, At(grid.TableControl, 0, 2), At(grid.TableControl, 0, 0))));
            Assert.Equal(new[] { "Vip", "Id", "Name" }, grid.TableDescriptor.Columns.Select(c => c.Name));
            // Puts Name at position 0 counted from Id, that is, before Id.
            server.MoveColumn("Name", 0, "Id");
            Assert.Equal(new[] { "Vip", "Name", "Id" }, grid.TableDescriptor.Columns.Select(c => c.Name));

            Assert.Equal(Lines("grid ResizeColumn \"Name\", 0, 90", "Passed grid ResizeColumn \"Name\", 0, 90"), Printed(() => server.ResizeColumn("Name", 0, 90)));
            // After the moves Name sits second, and its width is read from ColWidths[1].
            Assert.Equal(90, grid.TableModel.ColWidths[1]);
            Assert.Equal(Lines("grid ResizeRow 2, 0, 30", "Passed grid ResizeRow 2, 0, 30"), Printed(() => server.ResizeRow(2, 0, 30)));
            Assert.Equal(Lines("grid SelectRange \"R1C0:R2C1\", 1, 0, 2, 1", "Passed grid SelectRange \"R1C0:R2C1\", 1, 0, 2, 1"), Printed(() => server.SelectRange("R1C0:R2C1", 1, 0, 2, 1)));
            Assert.Equal(new[] { 3, 2 }, new[] { server.GetRowCount(), server.GetColumnCount() });
            // Rows here are read by index and columns by name. Unsorted, row 2 is Bob.
            Assert.Equal("Bob", server.GetCellData(2, "Name"));
        }
    }
}
