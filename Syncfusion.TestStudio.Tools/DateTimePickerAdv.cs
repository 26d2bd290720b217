/*
 * Records user actions on a Syncfusion DateTimePickerAdv as named test steps, and replays those
 * steps back onto the control. InitEventListener attaches handlers to the picker, its popup window
 * and the popup's calendar. Most handlers read the control's current state and pass a step name
 * and arguments to RecordFunction. The public replay methods of the same names take those
 * arguments back, call PrepareForReplay, set the control and report the outcome through
 * ReplayReportStep. Recording and replay share no fields, only the control reached through
 * base.SourceControl.
 */
using System;
using Mercury.QTP.CustomServer;
using System.Windows.Forms;
using System.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Syncfusion.TestStudio.Tools
{
    /// <summary>
    /// Each step name passed to RecordFunction equals a replay method name here, and the recorded
    /// arguments arrive at that method in the same order, so renaming a step or reordering its
    /// arguments must change both sides together.
    /// </summary>
    public class DateTimePickerAdv: CustomServerBase, IQTPDateTimePickerAdvReplay
    {   
        public DateTimePickerAdv()
        {
        }

        /// <summary>
        /// Eight handlers are attached, and ReleaseEventListener detaches the same eight, so any
        /// handler added here needs a matching removal there.
        /// </summary>
        public override void InitEventListener()
        {
            // The cast throws InvalidCastException if the source control is any other type.
            Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;
            dateTimePicker.CheckBoxCheckedChanged += new EventHandler(dateTimeAdv_CheckBoxCheckedChanged);                        
            dateTimePicker.ValueChanged += new EventHandler(dateTimeAdv_ValueChanged);            
            dateTimePicker.PopupWindow.Popup += new EventHandler(PopupWindow_Popup);
            dateTimePicker.PopupWindow.Calendar.SelectionChanged += new EventHandler(Calendar_SelectionChanged);
            dateTimePicker.PopupWindow.Calendar.Click += new EventHandler(Calendar_Click);
            dateTimePicker.PopupWindow.CloseUp += new PopupClosedEventHandler(PopupWindow_CloseUp);
            dateTimePicker.PopupWindow.Calendar.TodayButton.Click += new EventHandler(TodayButton_Click);            
            dateTimePicker.PopupWindow.Calendar.NoneButtonClick += new EventHandler(Calendar_NoneButtonClick);
        }

        /// <summary>
        /// Removing with a new delegate instance works because C# delegates with the same target
        /// and method compare equal.
        /// </summary>
        public override void ReleaseEventListener()
        {
            Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;
            dateTimePicker.CheckBoxCheckedChanged -= new EventHandler(dateTimeAdv_CheckBoxCheckedChanged);            
            dateTimePicker.ValueChanged -= new EventHandler(dateTimeAdv_ValueChanged);            
            dateTimePicker.PopupWindow.Popup -= new EventHandler(PopupWindow_Popup);            
            dateTimePicker.PopupWindow.Calendar.SelectionChanged -= new EventHandler(Calendar_SelectionChanged);
            dateTimePicker.PopupWindow.Calendar.Click -= new EventHandler(Calendar_Click);
            dateTimePicker.PopupWindow.CloseUp -= new PopupClosedEventHandler(PopupWindow_CloseUp);
            dateTimePicker.PopupWindow.Calendar.TodayButton.Click -= new EventHandler(TodayButton_Click);            
            dateTimePicker.PopupWindow.Calendar.NoneButtonClick -= new EventHandler(Calendar_NoneButtonClick);
        }

        /// <summary>
        /// The checked state is recorded twice: as 1 or 0, which CheckEnabled acts on, and as the
        /// text "Enabled" or "Disabled", which replay only reports.
        /// </summary>
        private void dateTimeAdv_CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;

            string checkState = "Enabled";
            int i = 1;
            if(dateTimePicker.Checked == false)
            {
                i =0;
                checkState = "Disabled";
            }            
            base.RecordFunction("CheckEnabled", RecordingMode.HighLevelMode, i,checkState);           
        }

        /// <summary>
        /// Both branches record the same date and differ only in the 0 or 1 flag. Value.Date drops
        /// the time of day, so ChangeValue parses the long date string back to midnight. Both ends
        /// use the current culture's long date format.
        /// </summary>
        private void dateTimeAdv_ValueChanged(object sender, EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;

            string dateTime = "";
            int nState = 1;
            if (dateTimePicker.Checked == true)
            {
                nState = 1;
                dateTime = dateTimePicker.Value.Date.ToLongDateString();
            }
            else if (dateTimePicker.Checked == false)
            {
                nState = 0;
                dateTime = dateTimePicker.Value.Date.ToLongDateString();
            }            
            base.RecordFunction("ChangeValue", RecordingMode.HighLevelMode, nState, dateTime);
        }

        /// <summary>
        /// Visibility and the popup's screen location are recorded, and ShowPopupWindow passes that
        /// location to ShowPopup.
        /// </summary>
        private void PopupWindow_Popup(object sender, EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;

            bool bVisible = dateTimePicker.PopupWindow.Visible;            
            int x = dateTimePicker.PopupWindow.Location.X;
            int y = dateTimePicker.PopupWindow.Location.Y;
            base.RecordFunction("ShowPopupWindow", RecordingMode.HighLevelMode, bVisible, x, y);
        }

        /// <summary>
        /// Only the first selected date is recorded. Calendar_SelectionChanged records the same
        /// step with the same arguments, so one action that raises both events yields two
        /// SetCalendarValue steps, and replaying the second only sets the same value again.
        /// </summary>
        private void Calendar_Click(object sender, EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;

            // An empty selection, as the none button leaves, has no date to record.
            if (dateTimePicker.Calendar.SelectedDates.Length == 0)
                return;
            bool bVisible = dateTimePicker.Calendar.Visible;            
            string sCalValue = dateTimePicker.Calendar.SelectedDates[0].ToLongDateString();
            base.RecordFunction("SetCalendarValue", RecordingMode.HighLevelMode, bVisible, sCalValue);
        }

        /// <summary>
        /// The popup's visibility at close-up is recorded; PopupClose hides anything only when that
        /// value is false.
        /// </summary>
        private void PopupWindow_CloseUp(object sender, PopupClosedEventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;

            bool bVisible = dateTimePicker.PopupWindow.Visible;            
            base.RecordFunction("PopupClose", RecordingMode.HighLevelMode, bVisible);
        }

        /// <summary>
        /// Visibility is read before the empty-selection check, but nothing is recorded when the
        /// selection is empty.
        /// </summary>
        private void Calendar_SelectionChanged(object sender, System.EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;

            bool bVisible = dateTimePicker.Calendar.Visible;            
            // An empty selection, as the none button leaves, has no date to record.
            if (dateTimePicker.Calendar.SelectedDates.Length == 0)
                return;
            string sCalValue = dateTimePicker.Calendar.SelectedDates[0].ToLongDateString();
            base.RecordFunction("SetCalendarValue", RecordingMode.HighLevelMode, bVisible, sCalValue);
        }

        /// <summary>
        /// The calendar's value is recorded as a long date string, so SetTodayValue restores the
        /// recorded date rather than the date on the day of replay.
        /// </summary>
        private void TodayButton_Click(object sender, EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;

            string str = dateTimePicker.Calendar.Value.ToLongDateString();
            base.RecordFunction("SetTodayValue", RecordingMode.HighLevelMode, str);
        }

        /// <summary>
        /// The argument is fixed text, so this step carries no control state; replay reproduces it
        /// by clicking the none button.
        /// </summary>
        private void Calendar_NoneButtonClick(object sender, System.EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;

            string str = "No date is selected";
            base.RecordFunction("SetNoValue", RecordingMode.HighLevelMode, str);
        }

        /// <summary>
        /// The on argument goes through Convert.ToInt32: 1 checks and 0 unchecks the box. Any other
        /// number leaves Checked alone and reports the given checkState as passed. A non-numeric
        /// string throws and is reported as a failed step.
        /// </summary>
        public void CheckEnabled(object on, string checkState)
        {
            // In every replay method an exception reports the step as failed with its arguments.
            try
            {
                PrepareForReplay();
                Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;
                int nOn = Convert.ToInt32(on);
                string sON = checkState;
                if (nOn == 1)
                {
                    dateTimePicker.Checked = true;
                    sON = "Enabled";
                }
                else if (nOn == 0)
                {
                    dateTimePicker.Checked = false;
                    sON = "Disabled";
                }

                ReplayReportStep("CheckEnabled", EventStatus.Passed, sON);
            }
            catch (Exception)
            {
                ReplayReportStep("CheckEnabled", EventStatus.EVENT_STATUS_FAILED, on, checkState);
            }
        }

        /// <summary>
        /// Checked is set before Value in both branches. An on value other than 0 or 1 changes
        /// nothing, yet the step is still reported as passed with the control's current date. The
        /// passed report uses the value read back from the control, not the input string.
        /// </summary>
        public void ChangeValue(object on, string dateTime)
        {
            try
            {
                PrepareForReplay();
                Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;
                int nOn = Convert.ToInt32(on);
                if (nOn == 1)
                {
                    dateTimePicker.Checked = true;
                    dateTimePicker.Value = Convert.ToDateTime(dateTime);
                }
                else if (nOn == 0)
                {
                    dateTimePicker.Checked = false;
                    dateTimePicker.Value = Convert.ToDateTime(dateTime);
                }
                ReplayReportStep("ChangeValue", EventStatus.Passed, dateTimePicker.Value.Date.ToLongDateString());
            }
            catch (Exception)
            {
                ReplayReportStep("ChangeValue", EventStatus.EVENT_STATUS_FAILED, on, dateTime);
            }
        }

        /// <summary>
        /// For true, the popup is shown at the recorded point, then each direct child of the popup
        /// and the calendar is made visible. For false, the calendar is hidden before the popup.
        /// The reported value is the popup's visibility after these calls, not the argument.
        /// </summary>
        public void ShowPopupWindow(object visible, object x, object y)
        {
            try
            {
                PrepareForReplay();
                Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;
                bool bVisible = Convert.ToBoolean(visible);
                int nX = Convert.ToInt32(x);
                int nY = Convert.ToInt32(y);
                Point pt = new Point(nX, nY);

                if (bVisible== true)
                {
                    dateTimePicker.PopupWindow.Visible = true;
                    dateTimePicker.PopupWindow.ShowPopup(pt);
                    foreach(Control ctrl in dateTimePicker.PopupWindow.Controls)
                    {
                        ShowChildren(ctrl);
                    }
                    dateTimePicker.Calendar.Show();
                    dateTimePicker.Calendar.Visible = true;
                }

                if (bVisible== false)
                {
                    dateTimePicker.Calendar.Visible = false;
                    dateTimePicker.PopupWindow.Visible = false;
                    dateTimePicker.PopupWindow.HidePopup();
                }             
                    ReplayReportStep("ShowPopupWindow", EventStatus.Passed, dateTimePicker.PopupWindow.Visible);
            }
            catch (Exception)
            {
                ReplayReportStep("ShowPopupWindow", EventStatus.EVENT_STATUS_FAILED, visible, x, y);
            }
        }

        /// <summary>
        /// Only a true argument acts; false leaves the calendar as it is and is still reported as
        /// passed with its current visibility.
        /// </summary>
        public void ShowCalendar(object visible)
        {
            try
            {
                PrepareForReplay();
                Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;
                bool bVisible = Convert.ToBoolean(visible);
                                                 
                if (bVisible== true)
                {
                    dateTimePicker.Calendar.Visible = true;
                }
                ReplayReportStep("ShowCalendar", EventStatus.Passed, dateTimePicker.Calendar.Visible);
            }
            catch (Exception)
            {
                ReplayReportStep("ShowCalendar", EventStatus.EVENT_STATUS_FAILED, visible);
            }
        }

        /// <summary>
        /// The date is applied only when visible is true. A step recorded with false sets nothing
        /// and reports passed with the calendar's existing value.
        /// </summary>
        public void SetCalendarValue(object visible, string calValue)
        {
            try
            {
                PrepareForReplay();
                Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;
                bool bVisible = Convert.ToBoolean(visible);
                if (bVisible== true)
                {
                    dateTimePicker.Calendar.Visible = true;
                    dateTimePicker.Calendar.Value = Convert.ToDateTime(calValue);
                }
                ReplayReportStep("SetCalendarValue", EventStatus.Passed, dateTimePicker.Calendar.Visible, dateTimePicker.Calendar.Value.ToLongDateString());
            }
            catch (Exception)
            {
                ReplayReportStep("SetCalendarValue", EventStatus.EVENT_STATUS_FAILED, visible, calValue);
            }
        }      

        /// <summary>
        /// Only a false argument acts: the calendar and each direct child of the popup are hidden
        /// before HidePopup. Unlike ShowPopupWindow with false, PopupWindow.Visible is not set
        /// here. A true argument changes nothing and only reports the popup's visibility.
        /// </summary>
        public void PopupClose(object visible)
        {
            try
            {
                PrepareForReplay();
                Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;
                bool bVisible = Convert.ToBoolean(visible);
                if (bVisible == false)
                {
                    dateTimePicker.Calendar.Visible = false;
                    foreach(Control ctrl in dateTimePicker.PopupWindow.Controls)
                    {
                        HideChildren(ctrl);
                    }
                    dateTimePicker.PopupWindow.HidePopup();
                }
                ReplayReportStep("PopupClose", EventStatus.Passed, dateTimePicker.PopupWindow.Visible);
            }
            catch (Exception)
            {
                ReplayReportStep("PopupClose", EventStatus.EVENT_STATUS_FAILED, visible);
            }
        }      

        /// <summary>
        /// The today button is focused and shown, but not clicked. The calendar's value is then set
        /// directly from the recorded string, so the replayed date is the one captured when
        /// recording.
        /// </summary>
        public void SetTodayValue(string str)
        {
            try
            {
                PrepareForReplay();
                Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;
                dateTimePicker.PopupWindow.Calendar.TodayButton.Focus();
                dateTimePicker.PopupWindow.Calendar.TodayButton.Show();
                dateTimePicker.PopupWindow.Calendar.Value = Convert.ToDateTime(str);
                ReplayReportStep("SetTodayValue", EventStatus.Passed, dateTimePicker.PopupWindow.Calendar.Value.ToLongDateString());
            }
            catch (Exception)
            {
                ReplayReportStep("SetTodayValue", EventStatus.EVENT_STATUS_FAILED, str);
            }
        }      

        public void SetNoValue(string str)
        {
            try
            {
                PrepareForReplay();
                Syncfusion.Windows.Forms.Tools.DateTimePickerAdv dateTimePicker = (Syncfusion.Windows.Forms.Tools.DateTimePickerAdv)base.SourceControl;
                // The button is focused and shown first. The recorded string is a fixed text, not
                // a date, so the button is clicked to clear the selection as it did when recorded.
                dateTimePicker.PopupWindow.Calendar.NoneButton.Focus();
                dateTimePicker.PopupWindow.Calendar.NoneButton.Show();
                dateTimePicker.PopupWindow.Calendar.NoneButton.PerformClick();
                ReplayReportStep("SetNoValue", EventStatus.Passed, str);
            }
            catch (Exception)
            {
                ReplayReportStep("SetNoValue", EventStatus.EVENT_STATUS_FAILED, str);
            }
        }      

        /// <summary>
        /// Only the given control is made visible; its own children are not visited, so
        /// ShowPopupWindow reaches just one level below the popup.
        /// </summary>
        public void ShowChildren(System.Windows.Forms.Control ctrl)
        {
            ctrl.Visible = true;
            ctrl.Show(); 
        }

        /// <summary>
        /// As with ShowChildren, only the given control is hidden, not its descendants.
        /// </summary>
        public void HideChildren(System.Windows.Forms.Control ctrl)
        {
            ctrl.Visible = false;
            ctrl.Hide(); 
        }

        /// <summary>
        /// The same filter is returned whatever the control's state.
        /// </summary>
        public override WND_MsgFilter GetWndMessageFilter()
        {
            return WND_MsgFilter.Wnd_MESSAGE_FILTER_NOTABSOLUTE;
        }

        /// <summary>
        /// Every message goes to the base class unchanged, with no handling added here; steps are
        /// recorded by the event handlers above.
        /// </summary>
        public override RecordStatus OnMessage(ref Message tMsg)
        {
            return base.OnMessage(ref tMsg);
        }
    }

    /// <summary>
    /// Every step name recorded above has a method of that name here, and ShowCalendar is also
    /// declared. A signature change must match both the class's method and the arguments its
    /// recording handler passes.
    /// </summary>
    [ReplayInterface()]
    public interface IQTPDateTimePickerAdvReplay
    {
        void CheckEnabled(object on, string checkState);
        void ChangeValue(object on, string dateTime);
        void ShowPopupWindow(object visible, object x, object y);
        void ShowCalendar(object visible);
        void SetCalendarValue(object visible, string calValue);        
        void PopupClose(object visible);
        void SetTodayValue(string str);
        void SetNoValue(string str);
    }
}
