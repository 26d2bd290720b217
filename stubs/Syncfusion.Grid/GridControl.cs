// Stand-in for the grid library's GridControl: a grid of cells that the application fills itself.
using System.Collections.Generic;
using System.ComponentModel;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridControl : GridControlBase, ISupportInitialize
    {
        public GridControl() : base(new GridModel())
        {
            Model.RowCount = 10;
            Model.ColCount = 10;
        }

        public int RowCount
        {
            get { return Model.RowCount; }
            set { Model.RowCount = value; }
        }

        public int ColCount
        {
            get { return Model.ColCount; }
            set { Model.ColCount = value; }
        }

        public GridBaseStylesMap BaseStylesMap { get { return Model.BaseStylesMap; } }
        public GridStyleInfo TableStyle { get { return Model.TableStyle; } }
        public List<GridRangeInfo> CoveredRanges { get { return Model.CoveredRanges; } }
        public GridRowColCollection Rows { get { return Model.Rows; } }
        public GridRowColCollection Cols { get { return Model.Cols; } }
        public GridSizeCollection RowHeights { get { return Model.RowHeights; } }
        public GridSizeCollection ColWidths { get { return Model.ColWidths; } }
        public bool ThemesEnabled { get; set; }
        public bool AllowDragSelectedRows { get; set; }
        public bool AllowDragSelectedCols { get; set; }
        public bool SmartSizeBox { get; set; }

        // The grid defers nothing while the designer's code sets it up.
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
