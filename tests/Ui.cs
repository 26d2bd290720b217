/*
 * Base class for the UI server tests. Serve adds the control to one shared form, shows it and
 * pumps messages before attaching the server. Printed captures Console.Out around an action, and
 * MessageBoxes closes and counts forms the action opens. Click goes through a throwaway server;
 * Key, Type and Drag reach the control's protected handlers by reflection. Test parallelism is
 * turned off because Console.Out and Application.OpenForms are shared process-wide, and Dispose
 * disposes every open form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mercury.QTP.CustomServer;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TestStudio.Tests
{
    /// <summary>Does the test tool's part for the server tests: shows the control, attaches a server, reads what it prints.</summary>
    public abstract class UiTest : IDisposable
    {
        readonly Form window = new Form { ClientSize = new Size(700, 500) };

        /// <summary>
        /// Empty server used only for its mouse helpers, so any control can be clicked without a
        /// real server.
        /// </summary>
        class Mouse : CustomServerBase { }

        protected T Serve<T>(Control control) where T : CustomServerBase, new()
        {
            window.Controls.Add(control);
            window.Show();
            // Lets the form create and lay out the control before the listener attaches.
            Application.DoEvents();
            return Attach<T>(control);
        }

        protected static T Attach<T>(Control control) where T : CustomServerBase, new()
        {
            // SourceControl must be set before InitEventListener, which hooks that control.
            var server = new T { SourceControl = control };
            server.InitEventListener();
            return server;
        }

        public void Dispose()
        {
            // Copied first because disposing a form removes it from OpenForms.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
        }

        /// <summary>The lines the action prints (recorded steps and replay reports).</summary>
        protected static string[] Printed(Action action)
        {
            TextWriter console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                action();
                // Pumped inside the redirect so lines printed by queued messages are captured too.
                Application.DoEvents();
            }
            finally
            {
                Console.SetOut(console);
            }
            // Splitting on both CR and LF and dropping empties gives one entry per printed line
            // under either line ending.
            return printed.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Runs the action, closing each message box it shows; gives how many it showed.</summary>
        protected static int MessageBoxes(Action action)
        {
            int shown = 0;
            var before = Application.OpenForms.Cast<Form>().ToList();
            using (var timer = new Timer { Interval = 100 })
            {
                // A Windows Forms timer ticks only while messages are pumped, such as inside a
                // modal loop the action starts.
                timer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Except(before).ToList())
                    {
                        shown++;
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        protected static void Click(Control control, Point at, bool twice = false)
        {
            var mouse = new Mouse { SourceControl = control };
            if (twice)
                mouse.MouseDblClick(at.X, at.Y, MOUSE_BUTTON.MOUSE_LEFT);
            else
                mouse.MouseClick(at.X, at.Y, MOUSE_BUTTON.MOUSE_LEFT);
        }

        /// <summary>A press of the keys, as the control's key handling receives it.</summary>
        protected static void Key(Control control, Keys keys)
        {
            // Down then up, as a real press arrives.
            Call(control, "OnKeyDown", new KeyEventArgs(keys));
            Call(control, "OnKeyUp", new KeyEventArgs(keys));
        }

        protected static void Type(Control control, string text)
        {
            foreach (char key in text)
                Call(control, "OnKeyPress", new KeyPressEventArgs(key));
        }

        /// <summary>The left button pressed at one point and released at another.</summary>
        protected static void Drag(Control control, Point from, Point to)
        {
            Send(control, 0x201, 1, from);
            Send(control, 0x200, 1, to);
            Send(control, 0x202, 0, to);
        }

        static void Call(Control control, string method, EventArgs e)
        {
            // Invoke dispatches virtually, so the control's own override of the handler runs.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        static void Send(Control control, int message, int buttons, Point at)
        {
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { Message.Create(control.Handle, message, (IntPtr)buttons, (IntPtr)((at.Y << 16) | at.X)) });
        }
    }
}
