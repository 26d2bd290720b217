// Stand-in for the tools library's GroupBar: items painted as stacked bars, the selected item's bar at the
// top of its client area; a click on a bar selects that item and raises Click.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class GroupBarItem
    {
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
    }

    /// <summary>What GroupBar and GroupView share: a selected item, and the item under the pointer (-1 for none), which a click selects.</summary>
    public abstract class ItemsControl : Control
    {
        protected int selected, highlighted = -1;

        protected ItemsControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
        }

        public int SelectedItem
        {
            get { return selected; }
            set { selected = value; Invalidate(); }
        }

        protected abstract int ItemAt(Point p);

        protected override void OnMouseMove(MouseEventArgs e)
        {
            highlighted = ItemAt(e.Location);
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            highlighted = ItemAt(e.Location);
            base.OnMouseDown(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            highlighted = -1;
            base.OnMouseLeave(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (highlighted != -1)
                SelectedItem = highlighted;
            base.OnClick(e);
        }
    }

    public class GroupBar : ItemsControl
    {
        const int BarHeight = 24;

        public GroupBar()
        {
            GroupBarItems = new List<GroupBarItem>();
        }

        public List<GroupBarItem> GroupBarItems { get; private set; }

        public bool StackedMode { get; set; }

        /// <summary>The item whose bar is under the pointer, -1 for none.</summary>
        public int HighlightItem
        {
            get { return highlighted; }
        }

        /// <summary>The visible items' bars: those up to the selected one from the top, the rest from the bottom.</summary>
        Dictionary<int, Rectangle> Bars()
        {
            var bars = new Dictionary<int, Rectangle>();
            var shown = new List<int>();
            for (int i = 0; i < GroupBarItems.Count; i++)
                if (GroupBarItems[i].Visible)
                    shown.Add(i);
            for (int n = 0; n < shown.Count; n++)
            {
                int top = shown[n] <= selected ? n * BarHeight : Height - (shown.Count - n) * BarHeight;
                bars[shown[n]] = new Rectangle(0, top, Width, BarHeight);
            }
            return bars;
        }

        protected override int ItemAt(Point p)
        {
            foreach (KeyValuePair<int, Rectangle> bar in Bars())
                if (bar.Value.Contains(p))
                    return bar.Key;
            return -1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Window);
            foreach (KeyValuePair<int, Rectangle> bar in Bars())
            {
                e.Graphics.FillRectangle(bar.Key == selected ? SystemBrushes.ControlDark : SystemBrushes.Control, bar.Value);
                e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, bar.Value.X, bar.Value.Y, bar.Value.Width - 1, bar.Value.Height - 1);
                TextRenderer.DrawText(e.Graphics, GroupBarItems[bar.Key].Text, Font, bar.Value, ForeColor);
            }
        }
    }
}
