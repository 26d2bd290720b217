/*
 * Declares the grid operations a replay hook can perform: editing, clicks, moves, resizes,
 * selection, scrolling and setting cell data, plus queries for row and column counts, cell data
 * and formulas, and row and column inserts and removals.
 */
using Syncfusion.Windows.Forms.Grid;
using System.Windows.Forms;
using Mercury.QTP.CustomServer;

namespace Syncfusion.TestStudio.Grid
{
	// Public interface from which the hook will be generated
	[ReplayInterface()]
	public	interface	IGridControlReplay
	{
        void BeginEdit();
        void CellClick(object row, object col, string button);
        void CellDoubleClick(object row, object col);
        void EndEdit();
        void MoveColumn(object fromColumn, object count, object target);
        void MoveRow(int from, int count, int target);
        void PushButtonClick(object row, object col);
        void ResizeColumn(object fromColumn, int to, int width);
        void ResizeRow(int fromRow, int to, int height);
        void SelectRange(string range, int top, int left, int bottom, int right);
        void SetCellData(object row, object col, string str);
        void SetCurrentCell(object row, object col);
        void SetScrollPosition(int vScrollPosition, int hScrollPosition);
        int GetColumnCount();
        /// <summary>
        /// Returns a bool and passes the formula text and computed value back through the two out
        /// parameters.
        /// </summary>
        bool IsFormulaCell(int row, int col, out string formula, out string computedValue);
        object GetCellData(object row, object col);
        int GetRowCount();
        void InsertColumn(int insertAt, int count);
        void InsertRow(int insertAt, int count);
        /// <summary>
        /// Removal takes a from and to pair, whereas the insert methods take a start index and a
        /// count.
        /// </summary>
        void RemoveColumn(int from, int to);
        void RemoveRow(int from, int to);

	}

}
