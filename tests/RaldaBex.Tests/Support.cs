using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RaldaBex.Tests
{
    /// <summary>
    /// The GameBoxServer stand-in, started once by the tests themselves and kept for the whole run:
    /// the program's update check runs on its own thread 5 s after each start, so the server is
    /// never away. The client reaches it through http_proxy.
    /// </summary>
    public static class GameBox
    {
        private static Process server;
        private static readonly List<string> output = new List<string>();

        static GameBox()
        {
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Stop(server);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop(server);
        }

        public static string Dir
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static void Start()
        {
            if (server != null) return;
            int port = FreePort();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            foreach (string line in File.ReadAllLines(Path.Combine(Dir, "TestKey.txt")))
            {
                if (line.StartsWith("public="))
                    Environment.SetEnvironmentVariable("RALDABEX_PUBLICKEY", line.Substring(7));
            }
            server = Launch(port, Path.Combine(Dir, "data.json"));
        }

        /// <summary>
        /// Runs action with the client pointed at a second stand-in whose current version is
        /// version; the program's own update-check threads must not run meanwhile.
        /// </summary>
        public static void WithVersion(string version, Action action)
        {
            string data = Path.Combine(Dir, "data-" + version + ".json");
            File.WriteAllText(data, File.ReadAllText(Path.Combine(Dir, "data.json")).Replace("\"version\": \"1.0.0.0\"", "\"version\": \"" + version + "\""));
            int port = FreePort();
            Process other = Launch(port, data);
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            try { action(); }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                Stop(other);
            }
        }

        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static Process Launch(int port, string data)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, "GameBoxServer.exe") + "\" " + port + " \"" + data + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            ManualResetEvent ready = new ManualResetEvent(false);
            Process p = Process.Start(psi);
            p.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null) return;
                lock (output) output.Add(e.Data);
                if (e.Data.Contains("listening")) ready.Set();
            };
            p.ErrorDataReceived += (s, e) => { };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            Assert.True(ready.WaitOne(20000), "GameBoxServer did not start");
            return p;
        }

        private static void Stop(Process p)
        {
            if (p != null && !p.HasExited)
            {
                p.Kill();
                p.WaitForExit();
            }
        }

        /// <summary>
        /// What the stand-in printed so far (the client's log entries among it).
        /// </summary>
        public static string Output
        {
            get { lock (output) return string.Join("\n", output); }
        }
    }

    /// <summary>
    /// WinForms runs on its own STA thread, as the program's Main does.
    /// </summary>
    public static class Ui
    {
        public static void Run(Action action)
        {
            Exception error = null;
            Thread t = new Thread(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(120000), "UI thread hung");
            if (error != null)
                throw new Exception("on the UI thread", error);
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

        /// <summary>
        /// Runs action while answering every message box it shows with answer; returns their texts.
        /// </summary>
        public static List<string> Answering(DialogResult answer, Action action)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                foreach (Form f in new List<Form>(OpenForms()))
                {
                    if (!f.GetType().Name.Contains("MessageBox")) continue;
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    texts.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    f.DialogResult = answer;
                    f.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }

        /// <summary>
        /// Opens a modal window with open and drives it with drive while it is shown.
        /// </summary>
        public static void Modal<T>(Action open, Action<T> drive) where T : Form
        {
            Exception error = null;
            bool driven = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                T form = Find<T>();
                if (form == null || driven) return;
                driven = true;
                timer.Stop();
                try { drive(form); }
                catch (Exception x) { error = x; }
                finally { if (!form.IsDisposed) form.Close(); }
            };
            timer.Start();
            open();
            timer.Stop();
            timer.Dispose();
            Assert.True(driven, typeof(T).Name + " was not shown");
            if (error != null)
                throw new Exception("while " + typeof(T).Name + " was shown", error);
        }

        /// <summary>
        /// A mouse message at (x, y) of control, as the window system delivers it.
        /// </summary>
        public static void Mouse(Control control, int msg, int x, int y)
        {
            Message m = Message.Create(control.Handle, msg, new IntPtr(msg == 0x0201 ? 1 : 0), new IntPtr((y << 16) | (x & 0xFFFF)));
            control.WindowTarget.OnMessage(ref m);
        }

        public static void Click(Control control, int x, int y)
        {
            Mouse(control, 0x0201, x, y);
            Mouse(control, 0x0202, x, y);
        }

        public static List<Form> OpenForms()
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms) forms.Add(f);
            return forms;
        }

        public static T Find<T>() where T : Form
        {
            foreach (Form f in OpenForms())
                if (f is T) return (T)f;
            return null;
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// Calls a handler of the program as its button or menu would.
        /// </summary>
        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        public static void Click(object o, string handler)
        {
            Call(o, handler, o, EventArgs.Empty);
        }
    }
}

namespace RaldaBex.Tests
{
    using RaldaBex.Common;
    using RaldaBex.Views.Forms;

    /// <summary>
    /// The program as Program.Main starts it, from a clean folder.
    /// </summary>
    public static class App
    {
        public static string Path
        {
            get { return Application.StartupPath + "\\"; }
        }

        /// <summary>
        /// No database, no settings, nobody signed in: a first start.
        /// </summary>
        public static void Fresh()
        {
            if (Directory.Exists(Path + "Data")) Directory.Delete(Path + "Data", true);
            if (File.Exists(Path + "RaldaBex.config")) File.Delete(Path + "RaldaBex.config");
            Restart();
        }

        /// <summary>
        /// The program's static state lives as long as the process, so before a start it is put
        /// back as a new process would have it; the files stay.
        /// </summary>
        public static void Restart()
        {
            AllGlobalData.userlist.Clear();
            AllGlobalData.curuser = null;
            AllGlobalData.targetUser = null;
            AllGlobalData.Webs = null;
            AllGlobalData.setting.closeToTask = 0;
            AllGlobalData.setting.enableBoss = true;
            AllGlobalData.setting.autoStart = false;
            AllGlobalData.setting.currentSkin = "";
        }

        /// <summary>
        /// When the program last started: its update check follows 5 s later.
        /// </summary>
        public static DateTime LastStart;

        public static MainFrame Start()
        {
            LastStart = DateTime.Now;
            MainFrame frame = new MainFrame();
            frame.Show();
            Ui.Pump(200);
            return frame;
        }
    }

    [CollectionDefinition("app", DisableParallelization = true)]
    public class AppCollection
    {
    }
}
