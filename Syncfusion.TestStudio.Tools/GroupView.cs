/*
 * Records clicks and drops on a group view control as SelectItem and DropItem steps, each carrying
 * an item index and that item's caption, and replays those steps by selecting the index and
 * scrolling it into view. The click and drop handlers are attached in InitEventListener and
 * detached in ReleaseEventListener. Each method reads SourceControl at the moment it runs rather
 * than keeping its own reference. Replay reports a pass only when the caption at the index still
 * matches the recorded text.
 */
#region windows Generated name space
using System;
using System.ComponentModel;
using System.Windows.Forms;
#endregion

#region Syncfusion Namespace
using Syncfusion.Windows.Forms.Tools;
#endregion

#region QTP Namespace
using Mercury.QTP.CustomServer;
#endregion


namespace Syncfusion.TestStudio.Tools
{
    public class GroupView : CustomServerBase, IGroupviewReplay
    {
        public GroupView()
        {
        }

        #region InitEventListener
		/************************************************
        Function: InitEventListener
        Description: To initialise events
        *************************************************/
        public override void InitEventListener()
        {
            // This cast sits outside any try, so a source control of another type throws here.
            Syncfusion.Windows.Forms.Tools.GroupView grpView = (Syncfusion.Windows.Forms.Tools.GroupView)this.SourceControl;
            grpView.Click += new System.EventHandler(this.grpView_Click);
            grpView.DragDrop += new System.Windows.Forms.DragEventHandler(this.grpView_DragDrop);

        }
        #endregion InitEventListener

        #region ReleaseEventListener
		/************************************************
        Function: ReleaseEventListener
        Description: To release events
        *************************************************/
        public override void ReleaseEventListener()
        {
            Syncfusion.Windows.Forms.Tools.GroupView grpView = (Syncfusion.Windows.Forms.Tools.GroupView)this.SourceControl;
            // Removing a freshly created delegate still detaches the handler, because delegate
            // equality compares target and method. Without these lines the handlers added in
            // InitEventListener would stay on the control.
            grpView.Click -= new System.EventHandler(this.grpView_Click);
            grpView.DragDrop -= new System.Windows.Forms.DragEventHandler(this.grpView_DragDrop);
        }
        #endregion ReleaseEventListener

        #region Event Handlers

        /************************************************
        Function: grpView_Click
        Description:Event Handler to record Selecteition in the GroupView.
        *************************************************/
        private void grpView_Click(object sender, System.EventArgs e)
        {
            // Get current targeted control
            Syncfusion.Windows.Forms.Tools.GroupView grpView = (Syncfusion.Windows.Forms.Tools.GroupView)this.SourceControl;
            int index;
            string text = "";
            try
            {
                // The code treats -1 as no highlighted item, so a click on empty space records
                // nothing.
                if (grpView.HighlightedItem != -1)
                {
                    index = grpView.HighlightedItem;
                    // An index outside GroupViewItems throws here. The catch below then shows the
                    // error, and no step is recorded.
                    text = grpView.GroupViewItems[index].Text.ToString();                    
                    // The name and argument order match SelectItem(index, text). For example, a
                    // click on item 2 records SelectItem(2, caption of item 2).
                    RecordFunction("SelectItem", RecordingMode.rmStandard, new Object[] {index,text});
                }
                else
                    return;
            }
            catch (Exception ex)
            {
                // The exception is shown to the user instead of being rethrown, so recording goes
                // on without this step.
                MessageBox.Show(ex.ToString());
            }
        }

        /************************************************
        Function: grpView_DragDrop
        Description:Event Handler to create record statement in the script.
        *************************************************/
        private void grpView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {

            // Get the parent target control
            Syncfusion.Windows.Forms.Tools.GroupView grpView = (Syncfusion.Windows.Forms.Tools.GroupView)this.SourceControl;
            int index;
            string text;
            try
            {
                // Check ButtonView property is set to TRUE else return
                if (grpView.ButtonView == true)
                {
                    index = grpView.SelectedItem;
                    text = grpView.GroupViewItems[index].Text.ToString();                    
                    // The recorded name must match the DropItem replay method for the step to
                    // replay.
                    RecordFunction("DropItem", RecordingMode.rmStandard, new Object[] {index,text});
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        #endregion

        #region Replay function


        /************************************************
        Function: SelectItem
        Description:This function will select the items in the groupview during replay.
        *************************************************/
        public void SelectItem(object index, string text)
        {
            // Any failure, such as a bad index or a value that cannot be converted, reports the
            // step as failed.
            try
            {
                PrepareForReplay();

                Syncfusion.Windows.Forms.Tools.GroupView grpView = (Syncfusion.Windows.Forms.Tools.GroupView)this.SourceControl;
                // Convert.ToInt32 accepts a boxed number or a numeric string from the script. A
                // non-numeric value throws and is reported as a failed step.
                int itemindex = Convert.ToInt32(index);
                grpView.SelectedItem = itemindex;
                // The item is scrolled into view using the value read back from SelectedItem.
                grpView.BringItemIntoView(grpView.SelectedItem);

                // Generate a step when required. The recorded caption is compared, not written
                // back, so an item renamed since recording fails the step.
                ReplayReportStep("SelectItem", grpView.GroupViewItems[itemindex].Text == text ? EventStatus.vtPass : EventStatus.EVENT_STATUS_FAILED, new Object[2] {grpView.SelectedItem,grpView.GroupViewItems[itemindex].Text });
            }
            catch (System.Exception)
            {
                // The failure report echoes the recorded arguments, because values from the
                // control may not be available.
                ReplayReportStep("SelectItem", EventStatus.EVENT_STATUS_FAILED, new Object[2] {index, text});
            }
        }

        /// <summary>
        /// Replays exactly like SelectItem: it selects and scrolls to the item and compares
        /// captions, without simulating any drag.
        /// </summary>
        public void DropItem(object index, string text)
        {
            try
            {
                PrepareForReplay();

                Syncfusion.Windows.Forms.Tools.GroupView grpView = (Syncfusion.Windows.Forms.Tools.GroupView)this.SourceControl;
                int itemindex = Convert.ToInt32(index);
                grpView.SelectedItem = itemindex;
                grpView.BringItemIntoView(grpView.SelectedItem);

                // Generate a step when required
                ReplayReportStep("DropItem", grpView.GroupViewItems[itemindex].Text == text ? EventStatus.vtPass : EventStatus.EVENT_STATUS_FAILED, new Object[2] { grpView.SelectedItem, grpView.GroupViewItems[itemindex].Text});
            }
            catch (System.Exception)
            {
                ReplayReportStep("DropItem", EventStatus.EVENT_STATUS_FAILED, new Object[2] {index, text});
            }
        }
        #endregion


        /// <summary>
        /// Requests window messages from the host. OnMessage passes each one to the base class
        /// unchanged.
        /// </summary>
        public override WND_MsgFilter GetWndMessageFilter()
        {
            return WND_MsgFilter.WND_MSGS;
        }

        public override RecordStatus OnMessage(ref System.Windows.Forms.Message tMsg)
        {

            return base.OnMessage(ref tMsg);
        }

    }

    #region Replay Interface
    /// <summary>
    /// The method names here must equal the strings passed to RecordFunction, or the recorded steps
    /// will not find their replay methods.
    /// </summary>
    [ReplayInterface]
    public interface IGroupviewReplay
    {
        void SelectItem(object index, string text);

        void DropItem(object index, string text);
    }
    #endregion
}
