/*
 * Drives the control library's controls through their test-tool servers inside a live form
 * supplied by UiTest. Each fact builds a control, attaches the matching server with Serve,
 * simulates user input, and compares the lines the server prints as recorded steps. Replay methods
 * are called directly on the server and checked both for the report they print, prefixed Passed,
 * Failed or General depending on server and outcome, and for the state they leave on the control.
 * ReleaseEventListener stops recording; the aliases Ctl and Srv tell the control types apart from
 * the same-named server types.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Ctl = Syncfusion.Windows.Forms.Tools;
using Srv = Syncfusion.TestStudio.Tools;

namespace TestStudio.Tests
{
    public class ToolsServersTests : UiTest
    {
        [Fact]
        public void CheckBoxAdvRecordsReplaysAndAnswers()
        {
            var box = new Ctl.CheckBoxAdv { Name = "checkBoxAdv1", Text = "check" };
            var server = Serve<Srv.CheckBoxAdv>(box);

            // A click records the state it is about to set; Space sets the state first, then records it.
            Assert.Equal(new[] { "checkBoxAdv1 CheckBoxAdvSet \"ON\"" }, Printed(() => Click(box, new Point(5, 5))));
            // The click moved the box from Unchecked to Checked, the "ON" it recorded.
            Assert.Equal(CheckState.Checked, box.CheckState);
            // From Checked, Space toggles to Unchecked before recording, so the line names the new
            // state, "OFF".
            Assert.Equal(new[] { "checkBoxAdv1 CheckBoxAdvSet \"OFF\"" }, Printed(() => Key(box, Keys.Space)));
            Assert.Equal(CheckState.Unchecked, box.CheckState);
            // A double click toggles twice from Unchecked and records one line per toggle.
            Assert.Equal(new[] { "checkBoxAdv1 CheckBoxAdvSet \"ON\"", "checkBoxAdv1 CheckBoxAdvSet \"OFF\"" },
                Printed(() => Click(box, new Point(5, 5), twice: true)));

            // Replay can reach the third state, which a single click or key press does not record
            // here.
            Assert.Equal(new[] { "Passed checkBoxAdv1 CheckBoxAdvSet \"INDETERMINATE\"" }, Printed(() => server.CheckBoxAdvSet("INDETERMINATE")));
            Assert.Equal(CheckState.Indeterminate, server.GetChkBoxCheckState());
            // For the same Checked state the click helper answers "OFF", the state a click is
            // about to set, while the key helper answers "ON", the state already set.
            Assert.Equal("OFF", server.GetCheckSetStringClick(CheckState.Checked));
            Assert.Equal("ON", server.GetCheckSetStringKey(CheckState.Checked));

            // A word it does not know leaves the state and is reported as given.
            Assert.Equal(new[] { "Passed checkBoxAdv1 CheckBoxAdvSet \"Maybe\"" }, Printed(() => server.CheckBoxAdvSet("Maybe")));
            // Still Indeterminate from the earlier replay.
            Assert.Equal(CheckState.Indeterminate, box.CheckState);

            server.ReleaseEventListener();
            // Once released, user clicks print nothing.
            Assert.Empty(Printed(() => Click(box, new Point(5, 5))));
        }

        /// <summary>
        /// Three pages, "tabPage1".."tabPage3" with texts "Page 1".."Page 3"; the size keeps every
        /// header visible for clicking.
        /// </summary>
        Ctl.TabControlAdv Tabs()
        {
            var tabs = new Ctl.TabControlAdv { Name = "tabControlAdv1", Size = new Size(300, 200) };
            for (int i = 1; i <= 3; i++)
                tabs.TabPages.Add(new TabPage { Name = "tabPage" + i, Text = "Page " + i });
            return tabs;
        }

        [Fact]
        public void TabControlAdvRecordsAndReplays()
        {
            var tabs = Tabs();
            var server = Serve<Srv.TabControlAdv>(tabs);

            // Header of the second tab; the click lands 5 pixels inside its corner.
            Rectangle header = tabs.GetTabRect(1);
            Assert.Equal(new[] { "tabControlAdv1 SelectPage 1, \"tabPage2\", \"Page 2\"" }, Printed(() => Click(tabs, header.Location + new Size(5, 5))));
            Assert.Equal(1, tabs.SelectedIndex);
            // A key is recorded once the control has switched to the next tab.
            Assert.Equal(new[] { "tabControlAdv1 SelectPage 2, \"tabPage3\", \"Page 3\"" }, Printed(() => Key(tabs, Keys.Right)));

            server.ReleaseEventListener();
            // A matching tab replays with the General prefix, not Passed.
            Assert.Equal(new[] { "General tabControlAdv1 SelectPage 0, \"tabPage1\", \"Page 1\"" }, Printed(() => server.SelectPage(0, "tabPage1", "Page 1")));
            // A tab that no longer matches the recorded one fails the step and is left as it is.
            Assert.Equal(new[] { "Failed tabControlAdv1 SelectPage 2, \"tabPage3\", \"Page 3\"" }, Printed(() => server.SelectPage(2, "renamed", "Third")));
            // The failed step did not rename the tab to "Third".
            Assert.Equal("Page 3", tabs.SelectedTab.Text);
        }

        [Fact]
        public void IndexOutOfRangeReportsTheStepFailed()
        {
            var tabs = Tabs();
            var tabServer = Serve<Srv.TabControlAdv>(tabs);
            var bar = new Ctl.GroupBar { Name = "groupBar1" };
            var barServer = Serve<Srv.GroupBar>(bar);
            var view = new Ctl.GroupView { Name = "groupView1" };
            var viewServer = Serve<Srv.GroupView>(view);

            string[] printed = null;
            // Any form the steps open is counted and closed by the timer, so none can block the
            // run; zero means each bad index was reported only as a Failed line.
            Assert.Equal(0, MessageBoxes(() => printed = Printed(() =>
            {
                tabServer.SelectPage(7, "x", "y");
                barServer.SelectItem(5, "x");
                viewServer.SelectItem(5, "x");
                viewServer.DropItem(5, "x");
            })));
            Assert.Equal(new[]
            {
                "Failed tabControlAdv1 SelectPage 7, \"x\", \"y\"", "Failed groupBar1 SelectItem 5, \"x\"",
                "Failed groupView1 SelectItem 5, \"x\"", "Failed groupView1 DropItem 5, \"x\""
            }, printed);
        }

        [Fact]
        public void GroupBarRecordsReplaysAndAnswers()
        {
            var bar = new Ctl.GroupBar { Name = "groupBar1", Size = new Size(150, 200) };
            for (int i = 1; i <= 3; i++)
                bar.GroupBarItems.Add(new Ctl.GroupBarItem { Text = "Bar item " + i });
            var server = Serve<Srv.GroupBar>(bar);

            // Item 0's bar is at the top, the others at the bottom: item 1's bar is 48 pixels from it.
            Assert.Equal(new[] { "groupBar1 SelectItem 1, \"Bar item 2\"" }, Printed(() => Click(bar, new Point(10, 200 - 40))));
            // Clicking the second item's bar selected it.
            Assert.Equal(1, bar.SelectedItem);
            // A click at mid-height misses every item bar and records nothing.
            Assert.Empty(Printed(() => Click(bar, new Point(10, 100))));

            // Like the tab server, this one reports a good replay as General.
            Assert.Equal(new[] { "General groupBar1 SelectItem 2, \"Bar item 3\"" }, Printed(() => server.SelectItem(2, "Bar item 3")));
            Assert.Equal(2, bar.SelectedItem);
            // An item renamed since recording fails the step and keeps its text.
            Assert.Equal(new[] { "Failed groupBar1 SelectItem 0, \"Bar item 1\"" }, Printed(() => server.SelectItem(0, "Renamed")));
            Assert.Equal("Bar item 1", bar.GroupBarItems[0].Text);

            // CheckStack answers 0 for the default layout and 1 once StackedMode is on.
            Assert.Equal(0, server.CheckStack(bar));
            bar.StackedMode = true;
            Assert.Equal(1, server.CheckStack(bar));
        }

        /// <summary>
        /// Subclass only to reach the protected OnDragDrop and raise a drop with an empty data
        /// object, no key state, at (0, 0), with Move both allowed and chosen.
        /// </summary>
        class DropTarget : Ctl.GroupView
        {
            public void Drop()
            {
                OnDragDrop(new DragEventArgs(new DataObject(), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
            }
        }

        [Fact]
        public void GroupViewRecordsAndReplays()
        {
            var view = new DropTarget { Name = "groupView1", Size = new Size(150, 200) };
            for (int i = 1; i <= 3; i++)
                view.GroupViewItems.Add(new Ctl.GroupViewItem { Text = "View item " + i });
            var server = Serve<Srv.GroupView>(view);

            Assert.Equal(new[] { "groupView1 SelectItem 1, \"View item 2\"" }, Printed(() => Click(view, new Point(10, 40))));
            // A click that hits no item records nothing.
            Assert.Empty(Printed(() => Click(view, new Point(10, 150))));
            // A drop is recorded only in ButtonView, with the selected item.
            Assert.Empty(Printed(view.Drop));
            view.ButtonView = true;
            // The drop reports item 1, still selected from the click above.
            Assert.Equal(new[] { "groupView1 DropItem 1, \"View item 2\"" }, Printed(view.Drop));

            // Unlike the group bar, this server reports a good replay as Passed.
            Assert.Equal(new[] { "Passed groupView1 SelectItem 2, \"View item 3\"" }, Printed(() => server.SelectItem(2, "View item 3")));
            // An item renamed since recording fails the step and keeps its text.
            Assert.Equal(new[] { "Failed groupView1 SelectItem 1, \"View item 2\"", "Failed groupView1 DropItem 0, \"View item 1\"" },
                Printed(() => { server.SelectItem(1, "Renamed"); server.DropItem(0, "Dropped"); }));
            // Selection ends at index 0, the drop step's index, even though both steps were
            // reported failed.
            Assert.Equal(0, view.SelectedItem);
            Assert.Equal("View item 1", view.GroupViewItems[0].Text);
        }

        [Fact]
        public void DateTimePickerAdvRecordsUserActions()
        {
            // The width leaves room to lay out the picker's check box and drop button.
            var picker = new Ctl.DateTimePickerAdv { Name = "dateTimePickerAdv1", Width = 250 };
            picker.Calendar.Value = new DateTime(2026, 1, 1);
            var server = Serve<Srv.DateTimePickerAdv>(picker);

            CheckBox check = picker.Controls.OfType<CheckBox>().Single();
            // Unchecking the picker's own check box records 0 with "Disabled".
            Assert.Equal(new[] { "dateTimePickerAdv1 CheckEnabled 0, \"Disabled\"" }, Printed(() => Click(picker, check.Location + new Size(5, 5))));

            Button drop = picker.Controls.OfType<Button>().Single();
            string[] opened = Printed(() => Click(picker, drop.Location + new Size(5, 5)));
            Assert.True(picker.PopupWindow.Visible);
            // Read after opening because the recorded step carries wherever the popup actually
            // appeared.
            Point at = picker.PopupWindow.Location;
            Assert.Equal(new[] { "dateTimePickerAdv1 ShowPopupWindow True, " + at.X + ", " + at.Y }, opened);

            // A day picked in the calendar: the selection, the click, the picker's new value, the popup closing.
            string[] picked = Printed(() => Click(picker.Calendar, new Point(picker.Calendar.Width / 2, picker.Calendar.Height / 2)));
            // Expected lines are built from the picker's own value, because the long date format
            // follows the current culture.
            string date = picker.Value.ToLongDateString();
            Assert.Equal(new DateTime(2026, 1, 14), picker.Value);
            // The calendar selection is recorded twice, then the value change and the popup
            // closing.
            Assert.Equal(new[]
            {
                "dateTimePickerAdv1 SetCalendarValue True, \"" + date + "\"",
                "dateTimePickerAdv1 SetCalendarValue True, \"" + date + "\"",
                "dateTimePickerAdv1 ChangeValue 0, \"" + date + "\"",
                "dateTimePickerAdv1 PopupClose False"
            }, picked);
            Assert.Equal(date, picker.Value.ToLongDateString());

            Printed(() => Click(picker, drop.Location + new Size(5, 5)));
            // The today click prints other lines first; only the last is checked.
            Assert.Equal("dateTimePickerAdv1 SetTodayValue \"" + DateTime.Today.ToLongDateString() + "\"",
                Printed(() => Click(picker.Calendar.TodayButton, new Point(5, 5))).Last());
            Assert.Equal(new[] { "dateTimePickerAdv1 SetNoValue \"No date is selected\"" }, Printed(() => Click(picker.Calendar.NoneButton, new Point(5, 5))));
        }

        [Fact]
        public void DateTimePickerAdvReplays()
        {
            var picker = new Ctl.DateTimePickerAdv { Name = "dateTimePickerAdv1" };
            var server = Serve<Srv.DateTimePickerAdv>(picker);
            // Released first, so replayed steps print only their reports and no recorded lines.
            server.ReleaseEventListener();
            string christmas = new DateTime(2026, 12, 25).ToLongDateString(), newYear = new DateTime(2027, 1, 1).ToLongDateString();

            // The text argument is not echoed: the report names the state from the 0, and the
            // picker ends unchecked.
            Assert.Equal(new[] { "Passed dateTimePickerAdv1 CheckEnabled \"Disabled\"" }, Printed(() => server.CheckEnabled(0, "x")));
            Assert.False(picker.Checked);
            // Setting a value with 1 also re-checks the picker.
            Assert.Equal(new[] { "Passed dateTimePickerAdv1 ChangeValue \"" + christmas + "\"" }, Printed(() => server.ChangeValue(1, christmas)));
            Assert.True(picker.Checked);
            Assert.Equal(new DateTime(2026, 12, 25), picker.Value);

            Assert.Equal(new[] { "Passed dateTimePickerAdv1 ShowPopupWindow True" }, Printed(() => server.ShowPopupWindow(true, 50, 60)));
            // The popup is moved to the given screen coordinates.
            Assert.Equal(new Point(50, 60), picker.PopupWindow.Location);
            Assert.Equal(new[] { "Passed dateTimePickerAdv1 SetCalendarValue True, \"" + newYear + "\"" }, Printed(() => server.SetCalendarValue(true, newYear)));
            Assert.Equal(new[] { "Passed dateTimePickerAdv1 SetTodayValue \"" + christmas + "\"" }, Printed(() => server.SetTodayValue(christmas)));
            Assert.Equal(new[] { "Passed dateTimePickerAdv1 ShowCalendar True" }, Printed(() => server.ShowCalendar(true)));
            // The none button's step clears the selection.
            Assert.Equal(new[] { "Passed dateTimePickerAdv1 SetNoValue \"No date is selected\"" }, Printed(() => server.SetNoValue("No date is selected")));
            Assert.Empty(picker.Calendar.SelectedDates);
            Assert.Equal(new[] { "Passed dateTimePickerAdv1 PopupClose False" }, Printed(() => server.PopupClose(false)));
            Assert.False(picker.PopupWindow.Visible);

            // A text that is no date is not reported passed.
            Assert.DoesNotContain(Printed(() => server.ChangeValue(1, "no date")), line => line.StartsWith("Passed"));
            // The unparsable text left the earlier value in place.
            Assert.Equal(new DateTime(2026, 12, 25), picker.Value);
        }
    }
}
