// Stand-in for the tools library's CheckBoxAdv: a Windows Forms check box whose Click (or, for the second
// click of a double click, DoubleClick) is raised before its state changes, and whose Space and Enter keys
// change the state before KeyDown is raised.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class CheckBoxAdv : CheckBox
    {
        bool second, keyed;

        public CheckBoxAdv()
        {
            AutoCheck = false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            second = e.Clicks > 1;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // The key that raised this click has changed the state already.
            if (keyed)
            {
                keyed = false;
                return;
            }
            if (second)
                OnDoubleClick(e);
            else
                base.OnClick(e);
            Toggle();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
            {
                keyed = e.KeyCode == Keys.Space;
                Toggle();
            }
            base.OnKeyDown(e);
        }

        void Toggle()
        {
            if (CheckState == CheckState.Unchecked)
                CheckState = CheckState.Checked;
            else if (CheckState == CheckState.Checked && ThreeState)
                CheckState = CheckState.Indeterminate;
            else
                CheckState = CheckState.Unchecked;
        }
    }

    /// <summary>Stand-in for the tools library's tab control: the Windows Forms tab control does its work, but an index with no page is refused.</summary>
    public class TabControlAdv : TabControl
    {
        public new int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set
            {
                if (value < -1 || value >= TabCount)
                    throw new ArgumentOutOfRangeException("value", value, "No tab page has this index.");
                base.SelectedIndex = value;
            }
        }
    }
}
