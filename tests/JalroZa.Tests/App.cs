using System;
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
            Form1 form = new Form1();
            form.Show();
            Pump(300);
            if (!keepGps)
                Get<gpsData>(form, "gpsDataHandler").alive = false;
            Pump(300);
            return form;
        }

        public static void Stop(Form1 form)
        {
            Get<gpsData>(form, "gpsDataHandler").alive = false;
            Get<TcpListener>(form, "TCPc").Stop();
            Get<Form>(form, "form2").Dispose();
            form.Dispose();
            Pump(300);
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

        public static void Set(object o, string name, object value)
        {
            Field(o.GetType(), name).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            try { return m.Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>Clicks a control as the user would, through its Click handlers.</summary>
        public static void Click(Control c)
        {
            Call(c, "OnClick", EventArgs.Empty);
            Pump(50);
        }
    }
}
