using System;
using Mercury.QTP.CustomServer;
using System.Windows.Forms;

namespace Syncfusion.TestStudio.Tools
{
    [ReplayInterfaceAttribute]
    public interface IGroupbarServerReplay
    {
        /// <summary>
        /// The recorded step passes the item index and its text in this order, so the parameter
        /// order must stay in step with the argument array built in grpBar_Click.
        /// </summary>
        void SelectItem(object index, string itemText);
    }

    /// <summary>
    /// Enables record and replay of user interaction with the groupbar control. It is a custom server
    /// that provides tools for record and replay.
    /// </summary>
    public class GroupBar : Mercury.QTP.CustomServer.CustomServerBase, IGroupbarServerReplay
    {
        #region Constructor

        /// <summary>
        /// Intialized the groupbarserver class
        /// </summary>
        public GroupBar()
        {
        }
        #endregion Constructor

        #region Overridden methods

        /// <summary>
        /// The InitEventListener method is called immediately after the source control has been identified. Perform source control event connection here for the events you want to capture.
        /// </summary>
        public override void InitEventListener()
        {
            Syncfusion.Windows.Forms.Tools.GroupBar grpBar = (Syncfusion.Windows.Forms.Tools.GroupBar)SourceControl;
            grpBar.Click += new EventHandler(this.grpBar_Click);
            
        }
        /// <summary>
        /// The ReleaseEventListener method is called immediately before automation has been stopped. Perform source control events release here to release all your source control event registrations.
        /// </summary>
        public override void ReleaseEventListener()
        {
            Syncfusion.Windows.Forms.Tools.GroupBar grpBar = (Syncfusion.Windows.Forms.Tools.GroupBar)SourceControl;
            // A new delegate for the same instance method compares equal, so this removes the
            // handler added in InitEventListener.
            grpBar.Click -= new EventHandler(this.grpBar_Click);

        }
        private void grpBar_Click(object sender, EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.GroupBar tool = (Syncfusion.Windows.Forms.Tools.GroupBar)SourceControl;
            int index;
            string itemText = "";
            
            // HighlightItem is -1 when no item is under the pointer, so a click on empty bar space
            // records nothing and the index below is always a valid item.
            if (tool.HighlightItem != -1)
            {
                index = tool.HighlightItem;
                itemText = tool.GroupBarItems[index].Text;

                // Record the item. Matches record to :
                // Public Sub SelectItem(ByRef index, ByRef text)
                base.RecordFunction("SelectItem", RecordingMode.RECORD_SEND_LINE, new object[2] { index, itemText });
            }
        }

        /// <summary>
        ///  Used to select control of groupbar.
        /// </summary>
        /// <param name="index">Indicates the index of the item to select.</param>
        /// <param name="text">Indicates the text assigned to the selected item.</param>
        public void SelectItem(object index, string text)
        {
            try
            {
                // Prepares the source control for replay before it is touched, with the largest wait.
                this.PrepareForReplay((uint)int.MaxValue);

                Syncfusion.Windows.Forms.Tools.GroupBar tool = (Syncfusion.Windows.Forms.Tools.GroupBar)SourceControl;
                // The recorded index may come back from the test script as a boxed or non-int
                // value, so it is converted rather than cast.
                int ix = Convert.ToInt32(index);
                tool.SelectedItem = ix;
                tool.GroupBarItems[ix].Visible = true; 

                // The step is logged with the values read back from the control after selection,
                // not the raw arguments. The recorded text is compared, not written back, so an
                // item renamed since recording fails the step.
                base.ReplayReportStep("SelectItem", tool.GroupBarItems[ix].Text == text ? EventStatus.EVENTSTATUS_GENERAL : EventStatus.EVENT_STATUS_FAILED, new object[2] { tool.SelectedItem, tool.GroupBarItems[ix].Text });
            }
            catch(Exception)
            {  
                // Any failure, including an index outside GroupBarItems, reports the step as failed.
                base.ReplayReportStep("SelectItem", EventStatus.EVENT_STATUS_FAILED, new object[2] { index, text });
            }

        }
        
        /// <summary>
        /// Used to check the stacked mode of the groupbar
        /// </summary>
        /// <param name="grpBar">Groupbar control</param>
        /// <returns>1 if the groupbar is in stacked mode, otherwise 0</returns>
        public int CheckStack(Syncfusion.Windows.Forms.Tools.GroupBar grpBar)
        {
            int result = 0;
            
            if (grpBar.StackedMode == true)
            {
                result = 1;
            }
            else
            {
                // StackedMode is a bool, so this branch always runs when the first test fails and
                // the result stays 0.
                if (grpBar.StackedMode == false)
                {
                    result = 0;

                }
            }
            return result;
        }
                
        /// <summary>
        /// Specifies the messages that should be considered for sending to the OnMessage function
        /// </summary>
        /// <returns>The window message filter</returns>
        public override WND_MsgFilter GetWndMessageFilter()
        {
            return WND_MsgFilter.WND_MSGF_OnKeyUpDown;
        }
        
        /// <summary>
        /// Filters the windows messages that are sent to source control and decides whether to ignore,
        /// record a step or perform an action based on the message
        /// </summary>
        /// <param name="tMsg">Indicates the windows message that has to be handled</param>
        /// <returns>The recording status returned by the base implementation</returns>
        public override RecordStatus OnMessage(ref Message tMsg)
        {
            return base.OnMessage(ref tMsg);
        }
        #endregion Overridden methods
    }
}
