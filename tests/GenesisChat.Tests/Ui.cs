using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GenesisChatClient;
using Xunit;

namespace GenesisChat.Tests
{
    /// <summary>
    /// Drives the client's windows as a user would, through their controls, with the message
    /// loop pumped so that the network handlers' Control.Invoke calls run.
    /// </summary>
    static class Ui
    {
        public static string IniPath
        {
            get { return Path.Combine(Application.StartupPath, "localset.ini"); }
        }

        /// <summary>
        /// A client as Main creates it, shown, started from no settings file.
        /// </summary>
        public static frmClient NewClient()
        {
            File.Delete(IniPath);
            frmClient c = new frmClient();
            c.Show();
            Application.DoEvents();
            return c;
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        }

        public static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        public static string Status(frmClient c)
        {
            return Get<StatusBarPanel>(c, "spState").Text;
        }

        public static void Pump(Func<bool> done, int ms = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done(), "timed out");
        }

        public static int FreePort()
        {
            using (UdpClient u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)u.Client.LocalEndPoint).Port;
        }

        /// <summary>
        /// Start on 127.0.0.1 (the first address the box offers) and the given port.
        /// </summary>
        public static void Start(frmClient c, int port)
        {
            Get<TextBox>(c, "txtPort").Text = port.ToString();
            Click(c, "btnStart");
            Pump(() => Status(c) == "Client started.");
        }

        /// <summary>
        /// Runs an action that opens a modal MessageBox, closes the box once it shows, and
        /// returns its caption.
        /// </summary>
        public static string CloseMessageBox(Action open)
        {
            string caption = null;
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 50 })
            {
                t.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                    if (box == null) return;
                    caption = box.Text;
                    box.Close();
                };
                t.Start();
                open();
            }
            Assert.NotNull(caption);
            return caption;
        }

        /// <summary>
        /// Closes every window a test left open, and the settings file they wrote.
        /// </summary>
        public static void CloseAll()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                f.Close();
            Application.DoEvents();
            File.Delete(IniPath);
        }
    }
}
