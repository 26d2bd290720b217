// Stand-in for the grid library's cell styles and ranges: what is set on a cell is kept, and
// FormattedText is what the cell shows (currency, a value's digits in its mask, a computed formula).
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridStyleInfo
    {
        internal GridModel Model;
        /// <summary>Where a bound cell reads and writes its value (its data row).</summary>
        internal Func<object> Load;
        internal Action<object> Store;
        object cellValue;

        public GridStyleInfo()
        {
            CellType = "TextBox";
            Enabled = true;
            CheckBoxOptions = new GridCheckBoxOptions();
            MaskEdit = new GridMaskEditInfo();
            Font = new GridFontInfo();
            Borders = new GridBordersInfo();
            ChoiceList = new StringCollection();
        }

        public object CellValue
        {
            get
            {
                object value = Load != null ? Load() : cellValue;
                return value == null || value is DBNull ? "" : value;
            }
            set
            {
                cellValue = value;
                if (Store != null) Store(value);
                if (Model != null) Model.OnChanged();
            }
        }

        public string Text
        {
            get { return Convert.ToString(CellValue, CultureInfo.CurrentCulture); }
            set { CellValue = value; }
        }

        public string CellType { get; set; }
        public GridCheckBoxOptions CheckBoxOptions { get; private set; }
        public bool TriState { get; set; }
        public string Description { get; set; }
        public char PasswordChar { get; set; }
        public GridMaskEditInfo MaskEdit { get; private set; }
        public string BaseStyle { get; set; }
        public Color BackColor { get; set; }
        public Color TextColor { get; set; }
        public GridFontInfo Font { get; private set; }
        public GridBordersInfo Borders { get; private set; }
        public bool Enabled { get; set; }
        /// <summary>The choices of a ComboBox cell.</summary>
        public StringCollection ChoiceList { get; private set; }

        /// <summary>The text the cell shows.</summary>
        public string FormattedText
        {
            get
            {
                decimal amount;
                if (CellType == "Currency" && decimal.TryParse(Text, NumberStyles.Currency, CultureInfo.CurrentCulture, out amount))
                    return amount.ToString("C", CultureInfo.CurrentCulture);
                if (CellType == "MaskEdit" && !string.IsNullOrEmpty(MaskEdit.Mask))
                {
                    var digits = new System.Collections.Generic.Queue<char>(Text.Where(char.IsDigit));
                    return new string(MaskEdit.Mask.Select(m => m == '9' || m == '0' || m == '#' ? (digits.Count > 0 ? digits.Dequeue() : '_') : m).ToArray());
                }
                if (CellType == "FormulaCell" && Text.StartsWith("=") && Model != null)
                    return Model.Compute(Text);
                return Text;
            }
        }

        GridStyleInfo Base
        {
            get { return Model != null && BaseStyle != null ? Model.BaseStylesMap[BaseStyle].StyleInfo : null; }
        }

        internal Color BackColorOr(Color fallback)
        {
            return !BackColor.IsEmpty ? BackColor : Base != null && !Base.BackColor.IsEmpty ? Base.BackColor : fallback;
        }

        internal Color TextColorOr(Color fallback)
        {
            return !TextColor.IsEmpty ? TextColor : Base != null && !Base.TextColor.IsEmpty ? Base.TextColor : fallback;
        }

        internal Font FontOr(Font fallback)
        {
            float size = Font.Size > 0 ? Font.Size : Base != null && Base.Font.Size > 0 ? Base.Font.Size : fallback.Size;
            bool bold = Font.Bold || Base != null && Base.Font.Bold;
            return new Font(fallback.FontFamily, size, bold ? FontStyle.Bold : FontStyle.Regular);
        }
    }

    public class GridCheckBoxOptions
    {
        internal GridCheckBoxOptions()
        {
            CheckedValue = "True";
            UncheckedValue = "False";
            IndetermValue = "Indeterminate";
        }

        public string CheckedValue { get; set; }
        public string UncheckedValue { get; set; }
        public string IndetermValue { get; set; }
    }

    public class GridMaskEditInfo
    {
        /// <summary>9, 0 and # stand for a digit; other characters are shown as they are.</summary>
        public string Mask { get; set; }
    }

    public class GridFontInfo
    {
        public float Size { get; set; }
        public bool Bold { get; set; }
    }

    public enum GridBorderStyle { Solid }

    public enum GridBorderWeight { Thin, Double }

    public class GridBorder
    {
        public GridBorder(GridBorderStyle style, Color color, GridBorderWeight weight)
        {
            Style = style;
            Color = color;
            Weight = weight;
        }

        internal GridBorderStyle Style { get; private set; }
        internal Color Color { get; private set; }
        internal GridBorderWeight Weight { get; private set; }
    }

    public class GridBordersInfo
    {
        public GridBorder All
        {
            set { Left = Top = Right = Bottom = value; }
        }

        public GridBorder Left { get; set; }
        public GridBorder Top { get; set; }
        public GridBorder Right { get; set; }
        public GridBorder Bottom { get; set; }
    }

    public class GridBaseStyle
    {
        internal GridBaseStyle()
        {
            StyleInfo = new GridStyleInfo();
        }

        public GridStyleInfo StyleInfo { get; private set; }
    }

    public class GridBaseStylesMap
    {
        readonly System.Collections.Generic.Dictionary<string, GridBaseStyle> styles = new System.Collections.Generic.Dictionary<string, GridBaseStyle>();

        public GridBaseStyle this[string name]
        {
            get
            {
                if (!styles.ContainsKey(name))
                    styles[name] = new GridBaseStyle();
                return styles[name];
            }
        }
    }

    public enum GridRangeInfoType { Cells, Rows, Cols, Table }

    /// <summary>A block of cells, whole rows, whole columns or the table; its text is "R1C2:R3C4", "R1:R3", "C2:C4" or "Table".</summary>
    public class GridRangeInfo
    {
        GridRangeInfo(GridRangeInfoType type, int top, int left, int bottom, int right)
        {
            RangeType = type;
            Top = Math.Min(top, bottom);
            Bottom = Math.Max(top, bottom);
            Left = Math.Min(left, right);
            Right = Math.Max(left, right);
        }

        public GridRangeInfoType RangeType { get; private set; }
        public int Top { get; private set; }
        public int Left { get; private set; }
        public int Bottom { get; private set; }
        public int Right { get; private set; }

        public static GridRangeInfo Cells(int top, int left, int bottom, int right)
        {
            return new GridRangeInfo(GridRangeInfoType.Cells, top, left, bottom, right);
        }

        public static GridRangeInfo Rows(int top, int bottom)
        {
            return new GridRangeInfo(GridRangeInfoType.Rows, top, 0, bottom, 0);
        }

        public static GridRangeInfo Cols(int left, int right)
        {
            return new GridRangeInfo(GridRangeInfoType.Cols, 0, left, 0, right);
        }

        public static GridRangeInfo Table()
        {
            return new GridRangeInfo(GridRangeInfoType.Table, 0, 0, 0, 0);
        }

        internal bool Contains(int row, int col)
        {
            return (RangeType == GridRangeInfoType.Cols || RangeType == GridRangeInfoType.Table || row >= Top && row <= Bottom)
                && (RangeType == GridRangeInfoType.Rows || RangeType == GridRangeInfoType.Table || col >= Left && col <= Right);
        }

        public override string ToString()
        {
            switch (RangeType)
            {
                case GridRangeInfoType.Cells: return "R" + Top + "C" + Left + ":R" + Bottom + "C" + Right;
                case GridRangeInfoType.Rows: return "R" + Top + ":R" + Bottom;
                case GridRangeInfoType.Cols: return "C" + Left + ":C" + Right;
                default: return "Table";
            }
        }

        public static GridRangeInfo Parse(string text)
        {
            Match m = Regex.Match(text, @"^R(\d+)C(\d+):R(\d+)C(\d+)$");
            if (m.Success)
                return Cells(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value));
            m = Regex.Match(text, @"^([RC])(\d+):[RC](\d+)$");
            if (m.Success)
                return m.Groups[1].Value == "R" ? Rows(int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value)) : Cols(int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value));
            if (text == "Table")
                return Table();
            throw new FormatException("Not a range: " + text);
        }
    }
}
