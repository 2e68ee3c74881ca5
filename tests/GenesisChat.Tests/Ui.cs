using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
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

        /// <summary>
        /// Clicks a button, on its tab as a user would.
        /// </summary>
        public static void Click(Form form, string button)
        {
            Button b = Get<Button>(form, button);
            if (b.Parent is TabPage)
                ((TabControl)b.Parent.Parent).SelectedTab = (TabPage)b.Parent;
            else if (b.Parent.Parent is TabPage)
                ((TabControl)b.Parent.Parent.Parent).SelectedTab = (TabPage)b.Parent.Parent;
            b.PerformClick();
        }

        public static string Status(frmClient c)
        {
            return Get<StatusBarPanel>(c, "spState").Text;
        }

        public static void Pump(Func<bool> done, int ms = 5000, Func<string> state = null)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done(), "timed out" + (state == null ? "" : ": " + state()));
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
        /// returns its text.
        /// </summary>
        public static string CloseMessageBox(Action open)
        {
            string text = null;
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 50 })
            {
                t.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box == null) return;
                    text = Get<string>(box, "msgbox_text");
                    box.Close();
                };
                t.Start();
                open();
            }
            Assert.NotNull(text);
            return text;
        }

        /// <summary>
        /// A new client that starts listening and asks the server on 127.0.0.1 for a login.
        /// </summary>
        public static frmClient Join(int serverPort, string nick, string password = "")
        {
            frmClient c = NewClient();
            Start(c, FreePort());
            Connect(c, serverPort, nick, password);
            return c;
        }

        public static void Connect(frmClient c, int serverPort, string nick, string password = "")
        {
            Get<TextBox>(c, "txtServerIP").Text = "127.0.0.1";
            Get<TextBox>(c, "txtServerPort").Text = serverPort.ToString();
            Get<TextBox>(c, "txtServerPW").Text = password;
            c.txtNickName.Text = nick;
            Click(c, "btnConnect");
        }

        /// <summary>
        /// Types a line into the chat box and presses Enter.
        /// </summary>
        public static void Say(frmClient c, string line)
        {
            TextBox t = Get<TextBox>(c, "txtSend");
            t.Text = line;
            typeof(frmClient).GetMethod("txtSend_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { t, new KeyEventArgs(Keys.Return) });
        }

        /// <summary>
        /// Types a line into the minichat and presses Enter.
        /// </summary>
        public static void MiniSay(frmClient c, string line)
        {
            frmMinichat m = Get<frmMinichat>(c, "minichat");
            TextBox t = Get<TextBox>(m, "textBox_minichatsend");
            t.Text = line;
            typeof(frmMinichat).GetMethod("textBox_minichatsend_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m, new object[] { t, new KeyEventArgs(Keys.Return) });
        }

        public static string MiniChat(frmClient c)
        {
            return Get<RichTextBox>(Get<frmMinichat>(c, "minichat"), "rtb_minichat").Text;
        }

        public static string Chat(frmClient c)
        {
            return Get<RichTextBox>(c, "txtReceived").Text;
        }

        public static void WaitFor(frmClient c, string text, int times = 1, int ms = 5000)
        {
            Pump(() => Regex.Matches(Chat(c), Regex.Escape(text)).Count >= times, ms, () => "no \"" + text + "\" in \"" + Chat(c) + "\"");
        }

        /// <summary>
        /// The player list's rows: "01. name" and the state.
        /// </summary>
        public static ListViewItem[] Rows(frmClient c)
        {
            return Get<ListView>(c, "listview_client").Items.Cast<ListViewItem>().ToArray();
        }

        /// <summary>
        /// A client's night or vote picker; without a client, the last picker shown.
        /// </summary>
        public static frmList Picker(frmClient c = null)
        {
            return c == null ? Application.OpenForms.OfType<frmList>().Last(f => f.Visible) : Get<frmList>(c, "flist");
        }

        /// <summary>
        /// Picks a name in a picker and confirms it, as its context menu does.
        /// </summary>
        public static void Pick(frmList list, string name)
        {
            Get<ListBox>(list, "listBox_name").SelectedItem = name;
            Get<ToolStripMenuItem>(list, "confirmToolStripMenuItem").PerformClick();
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
