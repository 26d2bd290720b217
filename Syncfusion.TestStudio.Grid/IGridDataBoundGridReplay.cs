/*
 * Declares the grid actions available for replay: clicking, editing and reading cells, sorting,
 * moving, resizing and deleting, expanding or collapsing rows, selecting ranges and scrolling.
 * Many row and column parameters are typed object, so the signature alone does not say whether an
 * index or another identifier is expected.
 */
using System;
using Mercury.QTP.CustomServer;
namespace Syncfusion.TestStudio.Grid
{
	/// <summary>
	/// The attribute from the Mercury.QTP.CustomServer namespace marks this interface for that
	/// library's replay handling.
	/// </summary>
	[ReplayInterface()]
	public interface IGridDataBoundGridReplay
	{
		void BeginEdit();
		void CellClick(object row, object col, string button);
		void CellDoubleClick(object row, object col);
		int GetColumnCount();
		object GetCellData(object row, object col);
		int GetRowCount();
		/// <summary>
		/// The bool result answers the question, while the formula text and its computed value come
		/// back only through the out parameters.
		/// </summary>
		bool IsFormulaCell(int row, int col, out string formula, out string computedValue);
		void SortColumn(object col,String sortBehavior);
		void CollapseRow(int rowIndex);
		void DeleteRow(int from, int to);
		void EndEdit();
		void ExpandRow(int rowIndex);
		void MoveColumn(object fromColumn, object count, object target);
		void PushButtonClick(object row, object col);
		void ResizeColumn(object fromColumn, int to, int width);
		void ResizeRow(int fromRow, int to, int height);
		void SelectRange(string range, int top, int left,int bottom,int right);
		void SetCellData(object row, object col, string str);
		void SetCurrentCell(object row, object col);
		void SetScrollPosition(int vScrollPosition, int hScrollPosition);
	}
}
