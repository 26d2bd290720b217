// Stand-in for the test tool's custom server API (Mercury.QTP.CustomServer), a host program that is not
// to be had here. Recorded steps and replay reports are printed to standard output, one line each, in the
// form a steps file gives them back: "<control> <step> <args>", a report line starting with its status.
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace Mercury.QTP.CustomServer
{
    public enum RecordingMode
    {
        RECORDING_MODE_STANDARD, REC_RM_DEFAULT = RECORDING_MODE_STANDARD, rmStandard = RECORDING_MODE_STANDARD,
        RECORD_SEND_LINE, HighLevelMode, recmdSelectClick
    }

    public enum EventStatus
    {
        EVENTSTATUS_GENERAL,
        EVENT_STATUS_PASSED, EV_STATUS_PASS = EVENT_STATUS_PASSED, Passed = EVENT_STATUS_PASSED, evStatusPassed = EVENT_STATUS_PASSED, vtPass = EVENT_STATUS_PASSED,
        EVENT_STATUS_FAILED, EVENTSTATUS_FAIL = EVENT_STATUS_FAILED
    }

    public enum WND_MsgFilter
    {
        WND_MSG_NO_FILTER, WND_WM_COMMAND, Wnd_msg_fltr_wm_cmd = WND_WM_COMMAND, WND_MSGF_OnKeyUpDown,
        WND_MSG_FILTER_MOUSE_MESSAGES, WND_MSGS, Wnd_MESSAGE_FILTER_NOTABSOLUTE
    }

    public enum RecordStatus { }

    public enum MOUSE_BUTTON
    {
        MOUSE_LEFT, MOUSE_BTN_LEFT = MOUSE_LEFT, LEFT_MOUSE_BUTTON = MOUSE_LEFT,
        MOUSE_RIGHT, MOUSE_BTN_RIGHT = MOUSE_RIGHT, RIGHT_MOUSE_BUTTON = MOUSE_RIGHT,
        MOUSE_MIDDLE, MOUSE_BTN_MIDDLE = MOUSE_MIDDLE, MIDDLE_MOUSE_BUTTON = MOUSE_MIDDLE
    }

    /// <summary>Marks the interface whose methods the tool calls to replay steps.</summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public class ReplayInterfaceAttribute : Attribute { }

    public abstract class CustomServerBase
    {
        static readonly string[] StatusNames = { "General", "Passed", "Failed" };

        /// <summary>The control this server serves; the tool sets it before InitEventListener.</summary>
        public Control SourceControl { get; set; }

        public virtual void InitEventListener() { }
        public virtual void ReleaseEventListener() { }
        public virtual WND_MsgFilter GetWndMessageFilter() { return WND_MsgFilter.WND_MSG_NO_FILTER; }
        public virtual RecordStatus OnMessage(ref Message tMsg) { return default(RecordStatus); }

        public void RecordFunction(string name, RecordingMode mode, params object[] args)
        {
            Console.WriteLine(SourceControl.Name + " " + name + Format(args));
        }

        public void ReplayReportStep(string name, EventStatus status, params object[] args)
        {
            Console.WriteLine(StatusNames[(int)status] + " " + SourceControl.Name + " " + name + Format(args));
        }

        /// <summary>Arguments as a script line holds them: strings quoted, numbers and booleans bare.</summary>
        public static string Format(object[] args)
        {
            string line = "";
            foreach (object arg in args)
            {
                string text = arg is bool || arg is IConvertible && !(arg is string || arg is char || arg is DateTime || arg is Enum)
                    ? Convert.ToString(arg, CultureInfo.InvariantCulture)
                    : "\"" + Convert.ToString(arg, CultureInfo.InvariantCulture).Replace("\"", "\"\"") + "\"";
                line += (line.Length == 0 ? " " : ", ") + text;
            }
            return line;
        }

        // The stand-in keeps no window handles, so there is nothing to recalculate before a replay.
        public void PrepareForReplay() { }
        public void PrepareForReplay(uint timeout) { }

        public void MouseClick(int x, int y, MOUSE_BUTTON button) { Click(x, y, button, 1); }
        public void MouseDblClick(int x, int y, MOUSE_BUTTON button) { Click(x, y, button, 2); }

        /// <summary>Sends the button's window messages to the innermost control under that client point of SourceControl.</summary>
        void Click(int x, int y, MOUSE_BUTTON button, int clicks)
        {
            Control target = SourceControl;
            Point p = new Point(x, y);
            for (Control child; (child = target.GetChildAtPoint(p)) != null; target = child)
                p = child.PointToClient(target.PointToScreen(p));
            int down = new[] { 0x201, 0x204, 0x207 }[(int)button], flag = new[] { 1, 2, 0x10 }[(int)button];
            IntPtr at = (IntPtr)((p.Y << 16) | (p.X & 0xffff));
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < clicks; i++)
            {
                wndProc.Invoke(target, new object[] { Message.Create(target.Handle, i == 0 ? down : down + 2, (IntPtr)flag, at) });
                wndProc.Invoke(target, new object[] { Message.Create(target.Handle, down + 1, IntPtr.Zero, at) });
            }
        }
    }
}
