// Stand-in for the tools library's DateTimePickerAdv: a check box, the date and a drop button that opens
// a popup window holding a month calendar with Today and None buttons; a day picked there becomes the Value.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
    public class PopupClosedEventArgs : EventArgs
    {
    }

    public delegate void PopupClosedEventHandler(object sender, PopupClosedEventArgs e);
}

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>A month of days, Sunday first, under a header whose halves go back or forward a month.</summary>
    public class MonthCalendarAdv : Control
    {
        const int CellWidth = 28, CellHeight = 20;
        DateTime value = DateTime.Today;
        bool onDay, none;

        /// <summary>
        /// The constructor is internal in this stub, so a calendar exists only inside a picker's
        /// popup window; the library's MonthCalendarAdv is a standalone control that a form can
        /// create through its public constructor.
        /// </summary>
        internal MonthCalendarAdv()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
            BackColor = SystemColors.Window;
            TodayButton = new Button { Text = "Today", Bounds = new Rectangle(0, 8 * CellHeight, 7 * CellWidth / 2, CellHeight + 4) };
            NoneButton = new Button { Text = "None", Bounds = new Rectangle(7 * CellWidth / 2, 8 * CellHeight, 7 * CellWidth / 2, CellHeight + 4) };
            Size = new Size(7 * CellWidth, 9 * CellHeight + 4);
            Controls.AddRange(new Control[] { TodayButton, NoneButton });
            TodayButton.Click += delegate { Value = DateTime.Today; };
            NoneButton.Click += delegate
            {
                // The none button clears the selection, then tells its listeners.
                none = true;
                Invalidate();
                if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
                if (NoneButtonClick != null) NoneButtonClick(this, EventArgs.Empty);
            };
        }

        public event EventHandler SelectionChanged;
        public event EventHandler NoneButtonClick;
        internal Action Picked;

        public Button TodayButton { get; private set; }
        public Button NoneButton { get; private set; }

        public DateTime Value
        {
            get { return value; }
            set
            {
                if (this.value == value && !none)
                    return;
                this.value = value;
                none = false;
                Invalidate();
                if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
            }
        }

        public DateTime[] SelectedDates
        {
            get { return none ? new DateTime[0] : new[] { value }; }
        }

        DateTime FirstShown
        {
            get
            {
                var first = new DateTime(value.Year, value.Month, 1);
                return first.AddDays(-(int)first.DayOfWeek);
            }
        }

        /// <summary>The day shown at a point: six weeks under the header and day-name rows.</summary>
        DateTime? DayAt(Point p)
        {
            int col = p.X / CellWidth, row = p.Y / CellHeight - 2;
            if (p.X < 0 || col > 6 || row < 0 || row > 5)
                return null;
            return FirstShown.AddDays(row * 7 + col);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            DateTime? day = DayAt(e.Location);
            onDay = day != null;
            if (day != null)
                Value = day.Value;
            else if (e.Y < CellHeight)
                Value = value.AddMonths(e.X < Width / 2 ? -1 : 1);
            base.OnMouseDown(e);
        }

        // A day picked with the mouse is a click on the calendar; then the picker takes the day.
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (onDay && Picked != null)
                Picked();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var header = new Rectangle(0, 0, Width, CellHeight);
            e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, header);
            TextRenderer.DrawText(e.Graphics, "<   " + value.ToString("MMMM yyyy") + "   >", Font, header, SystemColors.ActiveCaptionText);
            string[] names = CultureInfo.CurrentCulture.DateTimeFormat.ShortestDayNames;
            for (int col = 0; col < 7; col++)
                TextRenderer.DrawText(e.Graphics, names[col], Font, new Rectangle(col * CellWidth, CellHeight, CellWidth, CellHeight), SystemColors.GrayText);
            for (int i = 0; i < 42; i++)
            {
                DateTime day = FirstShown.AddDays(i);
                var cell = new Rectangle(i % 7 * CellWidth, (i / 7 + 2) * CellHeight, CellWidth, CellHeight);
                if (day == value.Date && !none)
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, cell);
                Color color = day == value.Date ? SystemColors.HighlightText : day.Month == value.Month ? ForeColor : SystemColors.GrayText;
                TextRenderer.DrawText(e.Graphics, day.Day.ToString(), Font, cell, color);
            }
        }
    }

    /// <summary>The drop-down of a DateTimePickerAdv: a borderless window shown at a screen point.</summary>
    public class DateTimePopupWindow : Form
    {
        internal DateTimePopupWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Calendar = new MonthCalendarAdv();
            ClientSize = Calendar.Size;
            Controls.Add(Calendar);
        }

        public event EventHandler Popup;
        public event PopupClosedEventHandler CloseUp;

        public MonthCalendarAdv Calendar { get; private set; }

        public void ShowPopup(Point location)
        {
            Location = location;
            Show();
            if (Popup != null) Popup(this, EventArgs.Empty);
        }

        public void HidePopup()
        {
            bool shown = Visible;
            Hide();
            if (shown && CloseUp != null) CloseUp(this, new PopupClosedEventArgs());
        }
    }

    public class DateTimePickerAdv : UserControl
    {
        readonly CheckBox check = new CheckBox { Checked = true, Width = 18, Dock = DockStyle.Left };
        readonly Label text = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        readonly Button drop = new Button { Text = "v", Width = 24, Dock = DockStyle.Right, Padding = Padding.Empty };
        DateTime value = DateTime.Today;

        public DateTimePickerAdv()
        {
            Height = 24;
            BorderStyle = BorderStyle.FixedSingle;
            text.Text = value.ToLongDateString();
            Controls.AddRange(new Control[] { text, drop, check });
            PopupWindow = new DateTimePopupWindow();
            check.CheckedChanged += delegate { if (CheckBoxCheckedChanged != null) CheckBoxCheckedChanged(this, EventArgs.Empty); };
            drop.Click += delegate
            {
                if (PopupWindow.Visible)
                    PopupWindow.HidePopup();
                else
                    PopupWindow.ShowPopup(PointToScreen(new Point(0, Height)));
            };
            Calendar.Picked = delegate
            {
                Value = Calendar.Value;
                PopupWindow.HidePopup();
            };
        }

        public event EventHandler CheckBoxCheckedChanged;
        public event EventHandler ValueChanged;

        public DateTimePopupWindow PopupWindow { get; private set; }

        public MonthCalendarAdv Calendar
        {
            get { return PopupWindow.Calendar; }
        }

        public bool Checked
        {
            get { return check.Checked; }
            set { check.Checked = value; }
        }

        public DateTime Value
        {
            get { return value; }
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                text.Text = value.ToLongDateString();
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }
    }
}
