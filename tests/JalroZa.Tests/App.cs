using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JalroZa;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace JalroZa.Tests
{
    /// <summary>
    /// Starts Form1 the way Main does, in a folder of its own that holds a copy of the shipped
    /// Program Files tree, and reaches the form's parts by their names.
    /// </summary>
    public static class App
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static string Folder;

        /// <summary>The stand-ins' folder of this checkout, with their data files and logs.</summary>
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));

        public static Form1 Start(string gpsWalk = null, bool keepGps = false)
        {
            Folder = Path.Combine(Path.GetTempPath(), "jalroza-test-" + Guid.NewGuid().ToString("N"));
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program Files");
            foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(Folder, "Program Files", file.Substring(shipped.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            if (gpsWalk != null)
                File.WriteAllText(Path.Combine(Folder, "Program Files", "palm", "campustour.gps"), gpsWalk);
            Environment.CurrentDirectory = Folder;
            return Open(keepGps);
        }

        /// <summary>Starts the program again in the current folder, as Main does.</summary>
        public static Form1 Open(bool keepGps = false)
        {
            Form1 form = new Form1();
            // At the screen's corner, as on the handheld: zoom-out reads the pointer's screen position.
            form.StartPosition = FormStartPosition.Manual;
            form.Location = Point.Empty;
            form.Show();
            Pump(300);
            if (!keepGps)
                Get<gpsData>(form, "gpsDataHandler").alive = false;
            Pump(300);
            return form;
        }

        /// <summary>Ends the form as Load Map's restart does; the form frees ports 3000 and 3500 itself.</summary>
        public static void Stop(Form1 form)
        {
            Call(form, "CloseSystem", new object[] { null });
            Pump(300);
            Get<Form>(form, "form2").Dispose();
            Pump(100);
        }

        /// <summary>
        /// One message on a connection of its own to a port of the program, as its senders send
        /// one; with reset, the sender resets the connection instead of closing it.
        /// </summary>
        public static void Send(int port, string text, bool reset = false)
        {
            using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                s.Connect("127.0.0.1", port);
                s.Send(System.Text.Encoding.ASCII.GetBytes(text));
                // With no linger, closing resets the connection.
                if (reset) s.LingerState = new LingerOption(true, 0);
            }
            Pump(500);
        }

        public static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        static FieldInfo Field(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo f = type.GetField(name, All);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }

        public static T Get<T>(object o, string name)
        {
            return (T)Field(o.GetType(), name).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            try { return m.Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>
        /// Runs action, answering each message box that opens meanwhile as a user would (the
        /// button of the given answer, else its only button), and pumps ms more for boxes that
        /// other threads open. Returns "caption: text" of each box.
        /// </summary>
        public static List<string> Answering(DialogResult answer, Action action, int ms = 300)
        {
            List<string> seen = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                {
                    seen.Add(box.Text + ": " + Get<string>(box, "msgbox_text"));
                    Button[] buttons = Get<Button[]>(box, "buttons").Where(b => b != null).ToArray();
                    (buttons.FirstOrDefault(b => b.DialogResult == answer) ?? buttons[0]).PerformClick();
                }
            };
            timer.Start();
            try { action(); Pump(ms); }
            finally { timer.Dispose(); }
            return seen;
        }

        /// <summary>A drag on the map with the left button, as Explore and Zoom read it.</summary>
        public static void Drag(Form1 form, Point from, Point to)
        {
            Mouse(form, "OnMouseMove", from, MouseButtons.None);
            Pump(50);
            Mouse(form, "OnMouseDown", from, MouseButtons.Left);
            Mouse(form, "OnMouseMove", to, MouseButtons.Left);
            Mouse(form, "OnMouseUp", to, MouseButtons.Left);
            Call(Get<PictureBox>(form, "mapbox"), "OnClick", EventArgs.Empty);
            Pump(100);
        }

        /// <summary>One mouse event on the map at a point of the window; the pointer is moved there.</summary>
        public static void Mouse(Form1 form, string what, Point at, MouseButtons button)
        {
            PictureBox map = Get<PictureBox>(form, "mapbox");
            Cursor.Position = form.PointToScreen(at);
            Call(map, what, new MouseEventArgs(button, 1, at.X - map.Left, at.Y - map.Top, 0));
        }

        /// <summary>Clicks a control as the user would, through its Click handlers.</summary>
        public static void Click(Control c)
        {
            Call(c, "OnClick", EventArgs.Empty);
            Pump(50);
        }
    }
}
