// Stand-in for the tools library's GroupView: a scrolling list of items; a click on an item selects it and
// raises Click; in ButtonView the selected item is drawn as a pressed button.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class GroupViewItem
    {
        public string Text { get; set; }
    }

    public class GroupView : ItemsControl
    {
        const int ItemHeight = 32;
        int top;

        public GroupView()
        {
            GroupViewItems = new List<GroupViewItem>();
        }

        public List<GroupViewItem> GroupViewItems { get; private set; }

        public bool ButtonView { get; set; }

        /// <summary>The item under the pointer, -1 for none.</summary>
        public int HighlightedItem
        {
            get { return highlighted; }
        }

        /// <summary>Scrolls the list so that the item is shown whole.</summary>
        public void BringItemIntoView(int index)
        {
            if (index < top)
                top = index;
            else if ((index - top + 1) * ItemHeight > Height)
                top = index + 1 - Math.Max(1, Height / ItemHeight);
            Invalidate();
        }

        protected override int ItemAt(Point p)
        {
            int index = top + p.Y / ItemHeight;
            return p.Y >= 0 && index < GroupViewItems.Count ? index : -1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Window);
            for (int i = top; i < GroupViewItems.Count; i++)
            {
                var r = new Rectangle(2, (i - top) * ItemHeight + 2, Width - 4, ItemHeight - 4);
                if (i == selected)
                {
                    if (ButtonView)
                        ControlPaint.DrawButton(e.Graphics, r, ButtonState.Pushed);
                    else
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, r);
                }
                TextRenderer.DrawText(e.Graphics, GroupViewItems[i].Text, Font, r, i == selected && !ButtonView ? SystemColors.HighlightText : ForeColor);
            }
        }
    }
}
