/*
 * Declares the set of grid operations that an implementing class must provide, marked with the
 * custom-server library's ReplayInterface attribute; most members take an action and return
 * nothing, while the final three report grid contents.
 */
using Mercury.QTP.CustomServer;

namespace Syncfusion.TestStudio.Grid
{
	[ReplayInterface]
	public interface IGridGroupingControlReplay
	{
		void BeginEdit();
		/// <summary>
		/// Row and column are typed object, so any value compiles here and its interpretation is up
		/// to the implementer.
		/// </summary>
		void CellClick(object row, object col, string button);
		void CellDoubleClick(object  row, object col);
		void CollapseRecord(object record);
		void EndEdit();
		void ExpandGroup(object group);
		void ExpandRecord(object record);
		void GroupBy(string tablename, string column, string status);
		void MoveColumn(object fromColumn, object count, object target);
		void PushButtonClick(object row, object col);
		void ResizeColumn(object fromColumn, int to, int width);
		void ResizeRow(int fromRow, int to, int height);
		void SelectRange(string range, int top, int left, int bottom, int right);
		void SelectRecord(object RecordIndex, string status);
		void SetCellData(object row, object col, string str);
		void SetCurrentCell(object row, object col);
		void SetScrollPosition(int vScrollPosition, int hScrollPosition);
		void SortColumn(object col, string sortBehavior);
		/// <summary>
		/// From here on, members return counts or cell data instead of performing an action.
		/// </summary>
		int GetColumnCount();
		object GetCellData(object row, object col);
		int GetRowCount();
	}
}
