// The test tool's part, as far as the add-in needs it: a window standing in for an application under
// test (and the sample grid window), the servers that a swfconfig.xml names attached to their controls,
// and replay of a steps file.
// Usage: mono Host.exe <swfconfig.xml> [steps file]
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Mercury.QTP.CustomServer;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;

namespace Host
{
    static class Program
    {
        /// <summary>
        /// Each attached server, keyed by its control's Name, which is also the first word of a
        /// step line; a later control or config entry with the same Name replaces the earlier
        /// server.
        /// </summary>
        static readonly Dictionary<string, CustomServerBase> servers = new Dictionary<string, CustomServerBase>();

        [STAThread]
        static void Main(string[] args)
        {
            // The window under test. Each control gets the Name that step lines and the servers
            // dictionary use, so renaming one breaks replay of steps that name it.
            var window = new Form { Text = "Application under test", ClientSize = new Size(1000, 430) };
            var groupBar1 = new GroupBar { Name = "groupBar1", Location = new Point(10, 80), Size = new Size(150, 200) };
            var groupView1 = new GroupView { Name = "groupView1", Location = new Point(170, 80), Size = new Size(150, 200) };
            var tabControlAdv1 = new TabControlAdv { Name = "tabControlAdv1", Location = new Point(330, 80), Size = new Size(320, 200) };
            for (int i = 1; i <= 3; i++)
            {
                groupBar1.GroupBarItems.Add(new GroupBarItem { Text = "Bar item " + i });
                groupView1.GroupViewItems.Add(new GroupViewItem { Text = "View item " + i });
                tabControlAdv1.TabPages.Add(new TabPage { Name = "tabPage" + i, Text = "Page " + i });
            }
            var people = new DataTable("People");
            people.Columns.Add("Name", typeof(string));
            people.Columns.Add("Age", typeof(int));
            people.Columns.Add("Member", typeof(bool));
            people.Rows.Add("Ann", 34, true);
            people.Rows.Add("Bob", 27, false);
            people.Rows.Add("Cid", 45, true);
            var gridDataBoundGrid1 = new GridDataBoundGrid { Name = "gridDataBoundGrid1", Location = new Point(10, 290), Size = new Size(320, 130), DataSource = people };
            var shop = new DataSet();
            DataTable customers = shop.Tables.Add("Customers"), orders = shop.Tables.Add("Orders");
            customers.Columns.Add("Id", typeof(int));
            customers.Columns.Add("Name", typeof(string));
            customers.Columns.Add("Vip", typeof(bool));
            orders.Columns.Add("CustomerId", typeof(int));
            orders.Columns.Add("Product", typeof(string));
            orders.Columns.Add("Qty", typeof(int));
            string[] products = { "Tea", "Jam", "Pen", "Ink", "Cup", "Mug" };
            // This builds customers with Ids 1 to 3, of whom only Bob (i = 1) is not Vip, and two
            // orders each. For i = 1 the orders are Pen with Qty 2 and Ink with Qty 4; across the
            // loop the products run Tea, Jam, Pen, Ink, Cup, Mug.
            for (int i = 0; i < 3; i++)
            {
                customers.Rows.Add(i + 1, new[] { "Ann", "Bob", "Cid" }[i], i != 1);
                orders.Rows.Add(i + 1, products[2 * i], i + 1);
                orders.Rows.Add(i + 1, products[2 * i + 1], 2 * i + 2);
            }
            shop.Relations.Add("CustomerOrders", customers.Columns["Id"], orders.Columns["CustomerId"]);
            // DataMember makes Customers, out of the DataSet's two tables, the one the grouping
            // grid binds to.
            var gridGroupingControl1 = new Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl
            {
                Name = "gridGroupingControl1", Location = new Point(670, 10), Size = new Size(320, 410), DataSource = shop, DataMember = "Customers"
            };
            window.Controls.AddRange(new Control[]
            {
                gridDataBoundGrid1, gridGroupingControl1,
                new CheckBoxAdv { Name = "checkBoxAdv1", Text = "CheckBoxAdv", Location = new Point(10, 10), Width = 150 },
                new DateTimePickerAdv { Name = "dateTimePickerAdv1", Location = new Point(10, 40), Width = 250 },
                groupBar1, groupView1, tabControlAdv1
            });
            // The sample grid window, as its program creates it, with its gridControl1.
            var windows = new List<Form> { window, new TestingGridControl.Form1() };

            // This runs once the main window is first on screen. The sample grid window opens at
            // its right edge with top edges level, and only then are servers attached to the
            // controls of both windows and any steps replayed.
            window.Shown += delegate
            {
                windows[1].StartPosition = FormStartPosition.Manual;
                windows[1].Location = new Point(window.Right, window.Top);
                windows[1].Show();
                Attach(args[0], windows);
                if (args.Length > 1)
                {
                    // Blank lines are skipped and each step is trimmed. DoEvents after a step lets
                    // the window process what the step queued, such as repaints, before the next
                    // step starts.
                    foreach (string line in File.ReadAllLines(args[1]))
                        if (line.Trim().Length > 0)
                        {
                            Replay(line.Trim());
                            Application.DoEvents();
                        }
                    // With a steps file the window closes after the last step, which ends
                    // Application.Run. Without one it stays open for a user to drive by hand.
                    window.Close();
                }
            };
            // Every attached server gets ReleaseEventListener when the main window closes, whether
            // replay or the user closed it.
            window.FormClosed += delegate
            {
                foreach (CustomServerBase server in servers.Values)
                    server.ReleaseEventListener();
            };
            Application.Run(window);
        }

        /// <summary>
        /// Yields every descendant of parent, depth first, each control before its own children.
        /// </summary>
        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in All(child))
                    yield return inner;
            }
        }

        /// <summary>Creates the server that the config's entry for each control's type names, from the assembly beside Host.exe.</summary>
        static void Attach(string config, List<Form> windows)
        {
            var doc = new XmlDocument();
            doc.Load(config);
            // Each control is checked against every Control entry. When more than one entry names
            // its type, each one creates and initialises a server, and the last one stays in
            // servers.
            foreach (Control control in windows.SelectMany(All))
                foreach (XmlElement entry in doc.GetElementsByTagName("Control"))
                    if (entry.GetAttribute("Type") == control.GetType().FullName)
                    {
                        string dll = entry["DllName"].InnerText.Trim();
                        // Only the file name of DllName is kept, and it is looked up in Host.exe's
                        // directory. With DllName bin/Server.dll the load is from Server.dll
                        // beside Host.exe; a name with no slash or backslash (LastIndexOfAny gives
                        // -1) is used whole.
                        dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll.Substring(dll.LastIndexOfAny(new[] { '\\', '/' }) + 1));
                        var server = (CustomServerBase)Assembly.LoadFrom(dll).CreateInstance(entry["TypeName"].InnerText.Trim());
                        server.SourceControl = control;
                        server.InitEventListener();
                        servers[control.Name] = server;
                    }
        }

        /// <summary>Calls "&lt;control&gt; &lt;Method&gt; &lt;args&gt;" on that control's server through its replay interface.</summary>
        static void Replay(string line)
        {
            // Splits into at most three parts so the arguments stay whole: grid1 SetValue 2, 3, "a
            // b" gives grid1, SetValue and 2, 3, "a b".
            string[] head = line.Split(new[] { ' ' }, 3);
            CustomServerBase server = servers[head[0]];
            // The method is found by name alone among the methods of the server's interfaces
            // marked ReplayInterface. The first match is taken, so overloads are not told apart,
            // and a name with no match makes First throw.
            MethodInfo method = server.GetType().GetInterfaces()
                .Where(i => i.IsDefined(typeof(ReplayInterfaceAttribute), false))
                .SelectMany(i => i.GetMethods()).First(m => m.Name == head[1]);
            Queue<object> values = Parse(head.Length > 2 ? head[2] : "");
            ParameterInfo[] parameters = method.GetParameters();
            object[] call = new object[parameters.Length];
            // Parsed values fill the parameters that are not out, in order, one value each. Too
            // few values make Dequeue throw; extra ones are ignored.
            for (int i = 0; i < call.Length; i++)
                if (!parameters[i].IsOut)
                    call[i] = To(values.Dequeue(), parameters[i].ParameterType);
            object result = method.Invoke(server, call);

            // A report lists the return value, then each out value (which Invoke wrote back into
            // call) in parameter order, in Format's form. A method returning "x" prints grid1
            // GetText => "x"; a void method with no out parameters prints nothing.
            var shown = new List<object>();
            if (method.ReturnType != typeof(void))
                shown.Add(result);
            for (int i = 0; i < call.Length; i++)
                if (parameters[i].IsOut)
                    shown.Add(call[i]);
            if (shown.Count > 0)
                Console.WriteLine(head[0] + " " + head[1] + " =>" + CustomServerBase.Format(shown.ToArray()));
        }

        /// <summary>
        /// An object parameter takes the value as parsed, and an enum is parsed from the value's
        /// text. Any other type goes through Convert.ChangeType, so a parsed int 3 becomes 3.0 for
        /// a double and a quoted "12" becomes 12 for an int.
        /// </summary>
        static object To(object value, Type type)
        {
            if (type == typeof(object))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, value.ToString());
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The arguments of a step line: quoted strings, and bare numbers and booleans.</summary>
        static Queue<object> Parse(string text)
        {
            var values = new Queue<object>();
            int at = 0;
            // Only a comma ends a bare value, so 1 2 is read as the one string "1 2". Spaces and
            // commas between values are skipped.
            while (at < text.Length)
            {
                if (text[at] == ' ' || text[at] == ',')
                {
                    at++;
                }
                else if (text[at] == '"')
                {
                    // A quoted value ends at a lone quote, and a doubled quote inside stands for
                    // one quote: "say ""hi""" gives say "hi". An unclosed quote takes the rest of
                    // the text.
                    string value = "";
                    for (at++; at < text.Length; at++)
                    {
                        if (text[at] == '"' && (at + 1 == text.Length || text[at + 1] != '"'))
                            break;
                        if (text[at] == '"')
                            at++;
                        value += text[at];
                    }
                    at++;
                    values.Enqueue(value);
                }
                else
                {
                    int end = text.IndexOf(',', at);
                    string token = (end < 0 ? text.Substring(at) : text.Substring(at, end - at)).Trim();
                    at = end < 0 ? text.Length : end;
                    int number;
                    double real;
                    bool flag;
                    // The token is tried as an int first, so 3 stays an int. Then it is tried as
                    // an invariant-culture double (2.5), then as a bool (true, False). Anything
                    // else is kept as text, so Left reaches an enum parameter as the string Left.
                    if (int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                        values.Enqueue(number);
                    else if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
                        values.Enqueue(real);
                    else if (bool.TryParse(token, out flag))
                        values.Enqueue(flag);
                    else
                        values.Enqueue(token);
                }
            }
            return values;
        }
    }
}
