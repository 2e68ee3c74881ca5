// Stand-in for the GenesisChat game server, which is not part of this repository. It does the
// plainest thing that answers each command the client sends, keeping one UserData per
// connection, and it prints one line for each command it gets.
using System;
using System.Collections.Generic;
using System.Threading;
using GenesisCore;

namespace GenesisChatServer
{
    public class ChatServer
    {
        private readonly object sync = new object();
        private IGenesisUDP udp = InterfaceFactory.CreateGenesisUDP("ChatServer");
        private string password;
        private Random random = new Random();

        private Dictionary<IConnection, UserData> users = new Dictionary<IConnection, UserData>();
        /// <summary>
        /// The logged-in players in the order they came, as "sp" lists them.
        /// </summary>
        private List<playerdata> players = new List<playerdata>();
        private string master;
        private rule gamerule = new rule();
        private string freerule;
        private Dictionary<string, string> colours = new Dictionary<string, string>();
        private HashSet<string> autoprepare = new HashSet<string>();
        /// <summary>
        /// Null while no game runs.
        /// </summary>
        private date gamedate;

        public ChatServer(string password)
        {
            this.password = password;
            udp.OnConnectionStateChanged += OnConnectionStateChanged;
            udp.OnCommandReceived += OnCommandReceived;
            udp.OnListenStateChanged += (o, e) => Console.WriteLine(e.Listening ? "Listening." : "Stopped.");
            udp.OnSocketError += (o, e) =>
            {
                Console.WriteLine("Socket error - " + e.Message + " (" + e.ErrorCode + ").");
                Environment.Exit(1);
            };
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? Convert.ToInt32(args[0]) : 27000;
            ChatServer server = new ChatServer(args.Length > 1 ? args[1] : "");
            server.udp.StartListen("127.0.0.1", port);
            string line;
            while ((line = Console.ReadLine()) != null)
                if (line.StartsWith("kick "))
                    server.Kick(line.Substring(5));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Kick(string name)
        {
            lock (sync) All("kc", name);
        }

        private void OnConnectionStateChanged(object o, ConnectionStateChangeEventArgs e)
        {
            lock (sync)
            {
                if (e.Connected)
                {
                    users[e.Connection] = new UserData();
                    return;
                }
                UserData u;
                if (!users.TryGetValue(e.Connection, out u)) return;
                users.Remove(e.Connection);
                if (u.NickName == null) return;
                Console.WriteLine(u.NickName + " left: " + e.Disconnect_Reason);
                players.Remove(Player(u.NickName));
                if (master == u.NickName) master = null;
                All("22", u.NickName, "0");
                All("sp", PlayerList());
            }
        }

        private void OnCommandReceived(object o, CommandEventArgs e)
        {
            lock (sync)
            {
                UserData u;
                if (!users.TryGetValue(e.Connection, out u)) return;
                string op = e.SentCommand.OPCode;
                string[] f = e.SentCommand.Fields;
                if (op == GenesisConsts.OPCODE_LOGINDETAILS)
                {
                    Login(e.Connection, u, f);
                    return;
                }
                if (u.NickName == null) return;
                Console.WriteLine(u.NickName + ": " + op + (f == null ? "" : " [" + string.Join(", ", f) + "]"));
                Command(e.Connection, u.NickName, op, f);
            }
        }

        private void Login(IConnection c, UserData u, string[] f)
        {
            string reason = null;
            if (f[0] != password)
                reason = "Wrong password";
            else if (f[1] == "")
                reason = "No nickname";
            else if (players.Exists(p => p.name == f[1]))
                reason = "Nickname in use";
            else if (f[2] != GenesisConsts.VERSION)
                reason = "Version " + GenesisConsts.VERSION + " needed";
            Console.WriteLine("login " + f[1] + ": " + (reason ?? "accepted"));
            c.SendAuthFeedback(reason == null, reason);
            if (reason != null) return;
            u.NickName = f[1];
            players.Add(new playerdata(f[1], state.Observing, role.None));
            All("22", f[1], "1");
            All("sp", PlayerList());
        }

        private void Command(IConnection c, string nick, string op, string[] f)
        {
            switch (op)
            {
                case "23":
                    c.SendUnreliableCommand(0, "sp", PlayerList());
                    c.SendUnreliableCommand(0, "sm", master == null ? null : new[] { master });
                    c.SendUnreliableCommand(0, "sR", gamerule.encoding());
                    if (freerule != null) c.SendUnreliableCommand(0, "fr", new[] { freerule });
                    foreach (KeyValuePair<string, string> colour in colours)
                        c.SendUnreliableCommand(0, "sc", new[] { colour.Key, colour.Value });
                    if (gamedate != null)
                        c.SendUnreliableCommand(0, "sd", new[] { gamedate.getday().ToString(), gamedate.getflag().ToString() });
                    break;
                case "20":
                    All("21", nick, f[0]);
                    break;
                case "cs":
                    Player(f[0]).st = (state)Convert.ToByte(f[1]);
                    All("sp", PlayerList());
                    break;
                case "sm":
                    master = f[0];
                    All("sm", master);
                    All("sp", PlayerList());
                    break;
                case "qm":
                    master = null;
                    All("sm", null);
                    All("sp", PlayerList());
                    break;
                case "ap":
                    if (f[1] == "1") autoprepare.Add(f[0]);
                    else autoprepare.Remove(f[0]);
                    break;
                case "sc":
                    colours[f[0]] = f[1];
                    All("sc", f);
                    break;
                case "sr":
                    gamerule.decoding(f);
                    All("sr", f);
                    break;
                case "fr":
                    freerule = f[0];
                    All("fr", f);
                    break;
                case "ro":
                    All("ro", f[0], random.Next(1, 101).ToString());
                    break;
                case "ca":
                case "cA":
                case "cm":
                case "mc":
                case "sM":
                case "pc":
                    All(op, f);
                    break;
                case "rf":
                    c.SendUnreliableCommand(0, "sp", PlayerList());
                    c.SendUnreliableCommand(0, "rd", gamedate == null ? new[] { f[0] } : new[] { f[0], gamedate.encoding() });
                    break;
            }
        }

        private playerdata Player(string name)
        {
            return players.Find(p => p.name == name);
        }

        private string[] PlayerList()
        {
            return players.ConvertAll(p => p.encoding()).ToArray();
        }

        /// <summary>
        /// Sends a command to every logged-in client.
        /// </summary>
        private void All(string op, params string[] fields)
        {
            foreach (KeyValuePair<IConnection, UserData> u in users)
                if (u.Value.NickName != null)
                    u.Key.SendUnreliableCommand(0, op, fields);
        }
    }
}
