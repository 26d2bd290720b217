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

        class Mouse : CustomServerBase { }

        protected T Serve<T>(Control control) where T : CustomServerBase, new()
        {
            window.Controls.Add(control);
            window.Show();
            Application.DoEvents();
            var server = new T { SourceControl = control };
            server.InitEventListener();
            return server;
        }

        public void Dispose()
        {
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
                Application.DoEvents();
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Runs the action, closing each message box it shows; gives how many it showed.</summary>
        protected static int MessageBoxes(Action action)
        {
            int shown = 0;
            var before = Application.OpenForms.Cast<Form>().ToList();
            using (var timer = new Timer { Interval = 100 })
            {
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

        protected static void Key(Control control, Keys key)
        {
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (int message in new[] { 0x100, 0x101 })
                wndProc.Invoke(control, new object[] { Message.Create(control.Handle, message, (IntPtr)(int)key, IntPtr.Zero) });
        }
    }
}
