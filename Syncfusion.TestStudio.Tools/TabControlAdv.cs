/*
 * Records and replays tab selection on a Syncfusion TabControlAdv. InitEventListener attaches
 * Click and KeyUp handlers to the wrapped SourceControl, and ReleaseEventListener detaches them.
 * Both handlers read the selected tab's index, name and text, and record them as a SelectPage
 * line. On replay, SelectPage sets the index and focuses the tab. It then reports a step whose
 * status depends on whether the recorded name and caption match. Window messages are limited to
 * WM_COMMAND and passed to the base handler unchanged.
 */
using System;
using Syncfusion.Windows.Forms.Tools;
using Mercury.QTP.CustomServer;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Syncfusion.TestStudio.Tools
{
    /// <summary>
    /// Every member casts SourceControl to the Syncfusion TabControlAdv, so wrapping any other
    /// control type throws InvalidCastException.
    /// </summary>
    public class TabControlAdv : CustomServerBase, ITabctrladvReplay
    {
        public TabControlAdv()
        { }
        public override void InitEventListener()
        {
            Syncfusion.Windows.Forms.Tools.TabControlAdv tabCtrlAdv = (Syncfusion.Windows.Forms.Tools.TabControlAdv)SourceControl;
            tabCtrlAdv.Click += new EventHandler(tabCtrlAdv_Click);
            // Keys are recorded when released, after the control has switched tabs.
            tabCtrlAdv.KeyUp += new KeyEventHandler(tabCtrlAdv_KeyUp);
        }
        public override void ReleaseEventListener()
        {
            Syncfusion.Windows.Forms.Tools.TabControlAdv tabCtrlAdv = (Syncfusion.Windows.Forms.Tools.TabControlAdv)SourceControl;
            // Removing a freshly built delegate works because delegate removal matches by target
            // and method, so it detaches the handlers InitEventListener added.
            tabCtrlAdv.Click -= new EventHandler(tabCtrlAdv_Click);
            tabCtrlAdv.KeyUp -= new KeyEventHandler(tabCtrlAdv_KeyUp);
        }

        void tabCtrlAdv_Click(object sender, EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.TabControlAdv tabCtrlAdv = (Syncfusion.Windows.Forms.Tools.TabControlAdv)SourceControl;
            string tabName = tabCtrlAdv.SelectedTab.Name;
            string tabText = tabCtrlAdv.SelectedTab.Text;
            int index = tabCtrlAdv.SelectedIndex;
            // Arguments are recorded in SelectPage's own order (index, name, text), so the
            // recorded line replays through that method.
            RecordFunction("SelectPage", RecordingMode.RECORD_SEND_LINE, index, tabName, tabText);
        }

        void tabCtrlAdv_KeyUp(object sender, KeyEventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.TabControlAdv tabCtrlAdv = (Syncfusion.Windows.Forms.Tools.TabControlAdv)SourceControl;
            // Only Left, Right, Space and Ctrl+Tab add a step. For example, if Right moves the
            // selection from index 1 to 2, index 2 is recorded; other keys record nothing.
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Space || (e.Control && e.KeyCode == Keys.Tab))
            {
                string tabName = tabCtrlAdv.SelectedTab.Name;
                string tabText = tabCtrlAdv.SelectedTab.Text;
                int index = tabCtrlAdv.SelectedIndex;
                RecordFunction("SelectPage", RecordingMode.RECORD_SEND_LINE, index, tabName, tabText);
            }
        }

        public void SelectPage(object index, string tabName, string tabText)
        {
            try
            {
                Syncfusion.Windows.Forms.Tools.TabControlAdv tabCtrlAdv = (Syncfusion.Windows.Forms.Tools.TabControlAdv)SourceControl;
                // The recorded name and caption are compared with the tab the index selects, not
                // written onto it, so a tab that moved or was renamed since recording fails the step.
                tabCtrlAdv.SelectedIndex = Convert.ToInt32(index);
                tabCtrlAdv.SelectedTab.Focus();
                // The comparison is exact and case-sensitive on both values, and a mismatch in
                // either one fails the step.
                bool same = tabCtrlAdv.SelectedTab.Name == tabName && tabCtrlAdv.SelectedTab.Text == tabText;
                // The tab actually reached is reported, not the recorded values, so the log shows
                // where replay landed.
                ReplayReportStep("SelectPage", same ? EventStatus.EVENTSTATUS_GENERAL : EventStatus.EVENT_STATUS_FAILED, tabCtrlAdv.SelectedIndex, tabCtrlAdv.SelectedTab.Name, tabCtrlAdv.SelectedTab.Text );
            }
            catch (Exception)
            {
                // On any exception the recorded arguments are reported as given, because the
                // actual tab may not be readable.
                ReplayReportStep("SelectPage", EventStatus.EVENT_STATUS_FAILED, index, tabName, tabText);
            }
        }
        public override WND_MsgFilter GetWndMessageFilter()
        {
            // Only WM_COMMAND messages are requested, and OnMessage hands each one to the base
            // handling.
            return WND_MsgFilter.WND_WM_COMMAND;
        }
        public override RecordStatus OnMessage(ref Message tMsg)
        {
            return base.OnMessage(ref tMsg);
        }
    }
}
