// Stand-in for the GenesisChat game server, which is not part of this repository. It does the
// plainest thing that answers each command the client sends, keeping one UserData per
// connection, and it prints one line for each command it gets.
using System;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>
        /// Tonight's abilities ("ab"), in the order they came: who, which mode, on whom.
        /// </summary>
        private List<string[]> acts = new List<string[]>();
        private string owlpick;
        private HashSet<string> attackedveterans = new HashSet<string>();
        /// <summary>
        /// 1 first vote, 2 first vote over, 3 second vote; 0 otherwise.
        /// </summary>
        private int votephase;
        private HashSet<string> voters = new HashSet<string>();
        private Dictionary<string, string> votes = new Dictionary<string, string>();
        private List<string> candidates = new List<string>();
        private Timer timer;

        public ChatServer(string password)
        {
            this.password = password;
            udp.OnConnectionStateChanged += OnConnectionStateChanged;
            udp.OnCommandReceived += OnCommandReceived;
            udp.OnListenStateChanged += (o, e) => Console.WriteLine("Listening.");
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
                case "gs":
                    if (gamedate == null) StartGame(f);
                    break;
                case "ns":
                    if (gamedate != null && gamedate.getflag() == 0) Night();
                    break;
                case "ab":
                    if (gamedate != null && gamedate.getflag() != 0) Ability(nick, f);
                    break;
                case "vs":
                    if (gamedate != null && votephase == 0)
                    {
                        voters = new HashSet<string>(players.FindAll(p => p.st == state.Playing || (gamerule.ghostvote && p.st == state.Death)).ConvertAll(p => p.name));
                        Vote(1, Living(), gamerule.vote1st);
                    }
                    break;
                case "vn":
                    if (gamedate != null && votephase == 2) SecondVote();
                    break;
                case "v1":
                case "v2":
                    if (votephase == (op == "v1" ? 1 : 3) && voters.Contains(f[0]))
                    {
                        votes[f[0]] = f[1];
                        if (gamerule.publicvote) All("vm", f[0], f[1]);
                        if (votes.Count == voters.Count) EndVote();
                    }
                    break;
                case "rk":
                    if (gamedate != null && candidates.Count > 0)
                    {
                        string name = candidates[random.Next(candidates.Count)];
                        candidates.Clear();
                        votephase = 0;
                        Player(name).st = state.Death;
                        All("rk", name);
                        Died();
                    }
                    break;
            }
        }

        /// <summary>
        /// The named players take the dealt roles in role order and the order the names came;
        /// everyone else watches. Day 1 by day.
        /// </summary>
        private void StartGame(string[] names)
        {
            List<role> deal = new List<role>();
            if (gamerule.gametype == 3 && freerule != null)
            {
                freeruleset free = new freeruleset();
                free.decoding(freerule);
                for (int r = 1; r < free.rolecount.Length; r++)
                    for (int i = 0; i < free.rolecount[r]; i++)
                        deal.Add((role)r);
            }
            else
            {
                for (int i = 0; i < Math.Max(1, names.Length / 4); i++)
                    deal.Add(role.Werewolf);
                deal.AddRange(new[] { role.Possessed, role.Prophet, role.Bodyguard, role.Medium });
            }
            foreach (playerdata p in players)
            {
                int i = Array.IndexOf(names, p.name);
                p.st = i < 0 ? state.Observing : state.Playing;
                p.r = i < 0 || i >= deal.Count ? role.None : deal[i];
            }
            gamedate = new date();
            acts.Clear();
            attackedveterans.Clear();
            owlpick = null;
            votephase = 0;
            All("sp", PlayerList());
            All("gs", names);
        }

        private void Night()
        {
            gamedate = new date(gamedate.getday(), 1);
            votephase = 0;
            acts.Clear();
            All("ns", gamedate.encoding());
            Later(gamerule.timenight, Dawn);
        }

        /// <summary>
        /// Modes 9, 10 and 11 are told to all at once, and the witch's spell (19) kills at once;
        /// the rest wait for the dawn. The target is the last field.
        /// </summary>
        private void Ability(string nick, string[] f)
        {
            string target = f[f.Length - 1];
            acts.Add(new[] { nick, f[0], target });
            if (f[0] == "9" || f[0] == "10" || f[0] == "11")
                All("ab", f[0], target);
            else if (f[0] == "14")
                owlpick = target;
            else if (f[0] == "19")
            {
                Player(target).st = state.Death;
                All("sp", PlayerList());
                All("DS", target);
                Died();
            }
        }

        private string Target(string mode)
        {
            string[] act = acts.FindLast(a => a[1] == mode);
            return act == null ? null : act[2];
        }

        private void Dawn()
        {
            if (gamedate == null || gamedate.getflag() == 0) return;
            List<string[]> results = new List<string[]>();
            string wolftarget = Target("10");
            if (wolftarget != null && Player(wolftarget).st == state.Playing)
            {
                if (Target("12") == wolftarget)
                    results.Add(new[] { "rs", "12" });
                else if (Player(wolftarget).r == role.Veteran && attackedveterans.Add(wolftarget))
                    results.Add(new[] { "sa", wolftarget });
                else
                {
                    Player(wolftarget).st = state.Death;
                    results.Add(new[] { "rs", "10", wolftarget });
                }
            }
            string slain = Target("9");
            if (slain != null && Player(slain).st == state.Playing)
            {
                Player(slain).st = state.Death;
                results.Add(new[] { "rs", "9", slain });
            }
            string foreseen = Target("11");
            if (foreseen != null && Player(foreseen).r == role.Rat)
                Player(foreseen).st = state.Death;
            foreach (string[] act in acts)
            {
                if (act[1] == "15")
                {
                    Player(act[0]).r = Player(act[2]).r;
                    results.Add(new[] { "rs", "15" });
                }
                else if (act[1] == "20" && Player(act[2]).st == state.Death)
                {
                    Player(act[0]).r = Player(act[2]).r;
                    results.Add(new[] { "rs", "20", act[0] });
                }
            }
            string tracked = Target("16");
            if (tracked != null)
                results.Add(Player(tracked).r == role.Werewolf ? new[] { "rs", "16", tracked } : new[] { "rs", "16" });
            string scanned = Target("22");
            if (scanned != null)
            {
                byte bits = 0;
                foreach (string[] act in acts.FindAll(a => a[0] == scanned))
                    bits |= (byte)(act[1] == "11" ? 1 : act[1] == "12" ? 2 : act[1] == "16" ? 4 : act[1] == "18" ? 8 : 0);
                results.Add(new[] { "rs", "22", new psychicscan(scanned, bits).encoding() });
            }

            gamedate = new date((byte)(gamedate.getday() + 1), 0);
            All("ds", gamedate.encoding());
            All("sp", PlayerList());
            foreach (string[] r in results)
                All(r[0], r.Skip(1).ToArray());
            EndIfOver();
        }

        private List<string> Living()
        {
            return players.FindAll(p => p.st == state.Playing).ConvertAll(p => p.name);
        }

        private void Vote(int phase, List<string> names, byte seconds)
        {
            votephase = phase;
            votes.Clear();
            All(phase == 1 ? "v1" : "v2", names.ToArray());
            if (votes.Count == voters.Count) EndVote();
            else Later(seconds, EndVote);
        }

        private void SecondVote()
        {
            voters = new HashSet<string>(Living().FindAll(n => !candidates.Contains(n)));
            if (owlpick != null && !candidates.Contains(owlpick)) candidates.Add(owlpick);
            owlpick = null;
            Vote(3, candidates, gamerule.vote2nd);
        }

        /// <summary>
        /// Counts the votes of the running round, when every voter has voted or its time is up.
        /// The first round's leaders are the second round's candidates.
        /// </summary>
        private void EndVote()
        {
            if (votephase != 1 && votephase != 3) return;
            if (timer != null) timer.Dispose();
            Dictionary<string, int> count = new Dictionary<string, int>();
            foreach (string target in votes.Values)
                count[target] = (count.ContainsKey(target) ? count[target] : 0) + 1;
            All("nv", (voters.Count - votes.Count).ToString());
            All("vl", count.Count == 0 ? null : count.Select(v => v.Key + " " + v.Value).ToArray());
            int most = count.Count == 0 ? 0 : count.Values.Max();
            List<string> leaders = count.Keys.Where(n => count[n] == most).ToList();
            if (count.Count == 0 || (votephase == 3 && leaders.Count > 1))
            {
                votephase = votephase == 1 ? 0 : 2;
                All("vd");
            }
            else if (votephase == 1)
            {
                votephase = 2;
                candidates = leaders;
                All("vn", owlpick == null ? null : new[] { owlpick });
            }
            else
            {
                votephase = 0;
                All("vf", leaders[0]);
                if (Player(leaders[0]).r != role.King)
                {
                    Player(leaders[0]).st = state.Death;
                    Died();
                }
            }
        }

        private void Died()
        {
            All("sp", PlayerList());
            EndIfOver();
        }

        /// <summary>
        /// Villagers win (0) when no Werewolf lives, the werewolves (1) when they are at least the
        /// other living players; a living Rat wins instead (2).
        /// </summary>
        private void EndIfOver()
        {
            List<playerdata> living = players.FindAll(p => p.st == state.Playing);
            int wolves = living.Count(p => p.r == role.Werewolf);
            if (gamedate == null || (wolves > 0 && wolves < living.Count - wolves)) return;
            int winner = living.Exists(p => p.r == role.Rat) ? 2 : wolves == 0 ? 0 : 1;
            gamedate = null;
            votephase = 0;
            if (timer != null) timer.Dispose();
            All("ge", winner.ToString());
            foreach (playerdata p in players)
            {
                p.st = autoprepare.Contains(p.name) ? state.Prepared : state.Observing;
                p.r = role.None;
            }
            All("sp", PlayerList());
        }

        /// <summary>
        /// Runs a step of the game after the rule's seconds.
        /// </summary>
        private void Later(byte seconds, Action step)
        {
            if (timer != null) timer.Dispose();
            timer = new Timer(_ => { lock (sync) step(); }, null, seconds * 1000, Timeout.Infinite);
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
