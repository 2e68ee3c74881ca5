/*
 * Plays whole games end to end, with a server process and real client windows on loopback driven
 * through their controls, and a master client "m" that runs each game while the cast plays.
 * Prepare joins everyone, makes m master, builds a Free rule whose role counts come from the cast,
 * applies it and readies each player. After that, Begin, Night and Dawn advance the game through
 * master commands and waits on chat text that every client must show. xUnit builds a new instance
 * for each test, so Dispose closes every window and stops the server between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GenesisChatClient;
using GenesisCore;
using Xunit;

namespace GenesisChat.Tests
{
    /// <summary>
    /// The game's jobs: a master "m" who does not play sets a Free rule with the shortest times
    /// the Options tab allows, and the cast, joined in role order, is dealt the roles in that
    /// order.
    /// </summary>
    public class GameTests : IDisposable
    {
        /// <summary>
        /// Created with the test instance, so each test gets its own server on its own free port,
        /// with an empty password.
        /// </summary>
        private ServerProcess server = new ServerProcess();
        /// <summary>
        /// The master joins first, so it is row 0 in every list, and the cast follows from row 1 in
        /// join order.
        /// </summary>
        private frmClient master;
        /// <summary>
        /// Holds the players by nick and never the master, so Vote and the picks can only address
        /// cast members.
        /// </summary>
        private Dictionary<string, frmClient> p = new Dictionary<string, frmClient>();

        /// <summary>
        /// Runs after each test: it closes every client window and deletes the settings file, then
        /// stops the server process.
        /// </summary>
        public void Dispose()
        {
            Ui.CloseAll();
            server.Dispose();
        }

        /// <summary>
        /// Lists the cast first and the master last. It is built anew on each read, so it reflects
        /// p as it stands.
        /// </summary>
        private IEnumerable<frmClient> Everyone
        {
            get { return p.Values.Concat(new[] { master }); }
        }

        /// <summary>
        /// Waits on each client in turn, each with its own limit, so the total wait can grow with
        /// the number of clients. times counts matches in the whole chat, so a notice that was
        /// already printed once needs times 2.
        /// </summary>
        private void WaitAll(string text, int times = 1, int ms = 5000)
        {
            foreach (frmClient c in Everyone)
                Ui.WaitFor(c, text, times, ms);
        }

        /// <summary>
        /// skip goes straight into numericUpDown_skip. A cast member with role None adds a player
        /// but adds to no role count.
        /// </summary>
        private void Prepare(byte skip, params (string nick, role r)[] cast)
        {
            master = Ui.Join(server.Port, "m");
            foreach ((string nick, role r) c in cast)
                p[c.nick] = Ui.Join(server.Port, c.nick);
            // Every list must hold the whole cast plus the master before /gm, for example 4 rows
            // for a cast of three.
            Ui.Pump(() => Everyone.All(x => Ui.Rows(x).Length == cast.Length + 1));
            // btnApply turning enabled on m shows that the master claim took effect.
            Ui.Say(master, "/gm");
            Ui.Pump(() => Ui.Get<Button>(master, "btnApply").Enabled);

            // Checking Free opens exactly one frmFree, whose count boxes are indexed by the role
            // enum value.
            master.radioButton_free.Checked = true;
            frmFree f = Application.OpenForms.OfType<frmFree>().Single();
            NumericUpDown[] counts = Ui.Get<NumericUpDown[]>(f, "numericUpDown_count");
            // The dialog already counts one werewolf, as the rule printout in LobbyTests shows.
            // Zeroing it first makes the Werewolf count equal the werewolves in the cast;
            // otherwise a cast with one werewolf would get 2.
            counts[(int)role.Werewolf].Value = 0;
            foreach ((string nick, role r) c in cast)
                if (c.r != role.None)
                    counts[(int)c.r].Value += 1;
            foreach (string ability in new[] { "checkBox_werewolf_A", "checkBox_possesed_A", "checkBox_medium_A" })
                Ui.Get<CheckBox>(f, ability).Checked = true;
            Ui.Click(f, "btnOK");
            // The night and both vote times are all set to 12, so a night runs out well within the
            // 20000 ms that Dawn allows.
            foreach (string time in new[] { "numericUpDown_night", "numericUpDown_vote1", "numericUpDown_vote2" })
                Ui.Get<NumericUpDown>(master, time).Value = 12;
            // With skip 1, NightPickersAndDawnResultsOfEachRole moves into night by itself after
            // Begin. With 0, the tests call Night(1) themselves.
            Ui.Get<NumericUpDown>(master, "numericUpDown_skip").Value = skip;
            Ui.Get<NumericUpDown>(master, "numericUpDown_votedown").Value = 1;
            // Public voting puts each ballot, such as "w -> k", in the master's chat, which the
            // vote test waits for.
            Ui.Get<CheckBox>(master, "checkBox_publicvote").Checked = true;
            // Apply opens a modal MessageBox on the master, and it must be closed for the test to
            // go on.
            Ui.CloseMessageBox(() => Ui.Click(master, "btnApply"));

            // Each player first waits for the rule change and then sends /p once. /p toggles, so a
            // second send would make the player a spectator again.
            foreach (frmClient x in p.Values)
            {
                Ui.WaitFor(x, "룰이 변경되었습니다.");
                Ui.Say(x, "/p");
            }
            // Skip(1) leaves out the master's row, which never reaches the ready state under this
            // rule.
            Ui.Pump(() => Ui.Rows(master).Skip(1).All(r => r.SubItems[1].Text == "준비"));
        }

        private void Begin()
        {
            Ui.Say(master, "/s");
            WaitAll("게임이 시작되었습니다.");
        }

        /// <summary>
        /// day must match the number in the notice that every client prints, and the first night is
        /// Day 1.
        /// </summary>
        private void Night(int day)
        {
            Ui.Say(master, "/n");
            WaitAll("Day " + day + " - 밤이 되었습니다.");
        }

        /// <summary>
        /// Waits for the day, and for every client's night countdown to run out, as the
        /// players do before the master calls a vote.
        /// </summary>
        private void Dawn(int day)
        {
            // Allows 20000 ms per client, since dawn comes only after the night time set in
            // Prepare has passed.
            WaitAll("Day " + day + " - 날이 밝았습니다.", 1, 20000);
            Ui.Pump(() => Everyone.All(c => !Ui.Get<Timer>(c, "timer_night").Enabled));
        }

        /// <summary>
        /// The arguments come in pairs of voter and target: ("w","k","k","w") has w pick k and k
        /// pick w. With an odd count, the last i + 1 falls past the array and throws.
        /// </summary>
        private void Vote(params string[] voterThenTarget)
        {
            for (int i = 0; i < voterThenTarget.Length; i += 2)
                Ui.Pick(Ui.Picker(p[voterThenTarget[i]]), voterThenTarget[i + 1]);
        }

        [Fact]
        public void StartDealsRolesOpensChannelsAndLetsSpectatorsWatch()
        {
            Prepare(0, ("w", role.Werewolf), ("f1", role.FreeMason), ("f2", role.FreeMason));
            // With f2 back to spectating, only two players are ready, so /s is refused and the
            // game does not start.
            Ui.Say(p["f2"], "/p");
            // Row 3 is f2, the fourth to join after m, w and f1.
            Ui.Pump(() => Ui.Rows(master)[3].SubItems[1].Text == "관전");
            Ui.Say(master, "/s");
            // This is asserted right after Say with no wait, so the refusal is already in the
            // master's chat when Say returns.
            Assert.Contains("적어도 3명의 준비된 사람이 필요합니다.", Ui.Chat(master));
            Ui.Say(p["f2"], "/p");
            Ui.Pump(() => Ui.Rows(master)[3].SubItems[1].Text == "준비");
            Begin();

            Assert.Contains("당신의 현재 역할은 늑대인간입니다.", Ui.Chat(p["w"]));
            // The pattern pins the werewolf list to exactly w, on its own indented line.
            Assert.Matches("늑대인간 목록\r?\n       w\r?\n", Ui.Chat(p["w"]));
            Assert.Matches("비밀결사 목록\r?\n       f1\r?\n       f2\r?\n", Ui.Chat(p["f1"]));
            // Row 1 is w, and its state changes once the game has begun.
            Ui.Pump(() => Ui.Rows(master)[1].SubItems[1].Text == "생존");
            Ui.Say(p["f2"], "/role");
            // times is 2 because the deal already printed this line once, so only a second copy
            // shows that /role answered.
            Ui.WaitFor(p["f2"], "당신의 현재 역할은 비밀결사입니다.", 2);

            Ui.Say(p["w"], "좋은 아침");
            Ui.WaitFor(p["f1"], "w> 좋은 아침");
            // A line starting with // reaches the other FreeMason with the (msg) prefix, and the
            // werewolf must not receive it.
            Ui.Say(p["f1"], "// 우리끼리");
            Ui.WaitFor(p["f2"], "(msg) f1> 우리끼리");
            Assert.DoesNotContain("우리끼리", Ui.Chat(p["w"]));

            Assert.True(Ui.Get<frmMinichat>(master, "minichat").Enabled);
            frmClient late = Ui.Join(server.Port, "late");
            // The late joiner gets a minichat only after it connects, so the wait first checks
            // that the field is set.
            Ui.Pump(() => Ui.Get<frmMinichat>(late, "minichat") != null && Ui.Get<frmMinichat>(late, "minichat").Enabled);
            Ui.Say(late, "나도");
            // Main chat from a non-player is refused during a game, while the minichat line still
            // reaches the master.
            Assert.Contains("게임중엔 생존자 외에는 채팅을 할 수 없습니다.", Ui.Chat(late));
            Ui.MiniSay(late, "구경중");
            Ui.Pump(() => Ui.MiniChat(master).Contains("late> 구경중"));
        }

        [Fact]
        public void NightPickersAndDawnResultsOfEachRole()
        {
            // Ten players, with skip 1. v is counted in no role.
            Prepare(1, ("w", role.Werewolf), ("po", role.Possessed), ("pr", role.Prophet), ("bg", role.Bodyguard), ("me", role.Medium),
                    ("wa", role.Watcher), ("wk", role.WereKiller), ("sh", role.Shaman), ("ps", role.PsychicKiller), ("v", role.None));
            Begin();
            // The game moves into night by itself, so there is no Night call here, and the wait
            // allows 10000 ms for the countdown.
            Ui.WaitFor(p["w"], "5초후 밤으로 넘어갑니다.");
            WaitAll("Day 1 - 밤이 되었습니다.", 1, 10000);
            Ui.Say(p["v"], "잠이 안와");
            Assert.Contains("밤중엔 채팅을 할 수 없습니다.", Ui.Chat(p["v"]));

            Ui.Pick(Ui.Picker(p["w"]), "v");
            Ui.WaitFor(p["w"], "오늘밤의 살해대상은 v님으로 결정되었습니다.");
            Ui.Pick(Ui.Picker(p["pr"]), "w");
            Ui.WaitFor(p["pr"], "오늘밤에 예언할 사람은 w님으로 결정되었습니다.");
            Ui.Pick(Ui.Picker(p["bg"]), "me");
            Ui.Pick(Ui.Picker(p["wk"]), "w");
            // ps targets pr, and at dawn ps must see only pr's ability and no line about the
            // bodyguard's.
            Ui.Pick(Ui.Picker(p["ps"]), "pr");
            Ui.Pick(Ui.Picker(p["po"]), "w");
            Dawn(2);
            Ui.WaitFor(master, "v님이 늑대인간에게 살해당하였습니다.");
            Ui.WaitFor(p["pr"], "w 님의 정체는 늑대인간입니다!!!");
            Ui.WaitFor(p["wk"], "w님이 늑대인간으로 확인되었습니다.");
            Ui.WaitFor(p["ps"], "pr 님에게 초능력을 사용한 결과...");
            Ui.WaitFor(p["ps"], "예언자의 능력이 감지되었습니다.");
            Assert.DoesNotContain("보디가드의 능력", Ui.Chat(p["ps"]));
            Ui.WaitFor(p["po"], "w 님은 늑대인간이 맞습니다!");
            Ui.WaitFor(p["po"], "죽은 v님의 정체는 마을사람입니다.");

            // After po picked w, w's con_possesed field holds "po". That link lets the // lines
            // below pass between the two and not reach pr.
            Ui.Pump(() => Ui.Get<string>(p["w"], "con_possesed") == "po");
            Ui.Say(p["w"], "// 누구를 노릴까");
            Ui.WaitFor(p["po"], "(msg) w> 누구를 노릴까");
            Ui.Say(p["po"], "// 예언자");
            Ui.WaitFor(p["w"], "(msg) po> 예언자");
            Assert.DoesNotContain("노릴까", Ui.Chat(p["pr"]));

            // v was killed on the first night, so v is now out of play and its minichat becomes
            // enabled.
            Ui.Pump(() => Ui.Get<frmMinichat>(p["v"], "minichat").Enabled);
            Ui.Say(p["v"], "억울해");
            Assert.Contains("게임중엔 생존자 외에는 채팅을 할 수 없습니다.", Ui.Chat(p["v"]));
            Ui.MiniSay(p["v"], "억울해");
            Ui.Pump(() => Ui.MiniChat(master).Contains("v> 억울해"));

            Night(2);
            Ui.Pick(Ui.Picker(p["w"]), "pr");
            // The bodyguard guards pr, the werewolf's target, so dawn reports a save and pr is
            // still Playing.
            Ui.Pick(Ui.Picker(p["bg"]), "pr");
            Ui.Pick(Ui.Picker(p["me"]), "v");
            Ui.Pick(Ui.Picker(p["wa"]), "po");
            Ui.Pick(Ui.Picker(p["sh"]), "pr");
            Dawn(3);
            Ui.WaitFor(master, "보디가드가 늑대인간의 공격으로부터 누군가를 지켜냈습니다.");
            Ui.WaitFor(p["me"], "v 님은 마을사람으로 판명되었습니다.");
            Ui.WaitFor(p["wa"], "po 님은 똘마니로 판명되었습니다!");
            Ui.WaitFor(p["sh"], "pr 님은 예언자로 판명되었습니다.");
            Assert.Equal(state.Playing, master.clientdata.getdata("pr").st);
        }

        [Fact]
        public void SlaySpellMythomaniaAndInheritance()
        {
            Prepare(0, ("w", role.Werewolf), ("x", role.Prophet), ("my", role.Mythomaniac), ("be", role.Bewitched),
                    ("in", role.Inheritor), ("y", role.None), ("z", role.None));
            Begin();
            Night(1);
            // /slay before the pick changes the werewolf's night action, and both the confirmation
            // and the dawn report use the other wording.
            Ui.Say(p["w"], "/slay");
            Ui.Pick(Ui.Picker(p["w"]), "x");
            Ui.WaitFor(p["w"], "오늘밤의 참살대상은 x님으로 결정되었습니다.");
            Dawn(2);
            Ui.WaitFor(master, "x님이 늑대인간에게 참살당하였습니다.");

            Night(2);
            Ui.Pick(Ui.Picker(p["my"]), "w");
            // /ds followed by a pick kills y at once, and the master's chat shows it during the
            // night, before Dawn.
            Ui.Say(p["be"], "/ds");
            Ui.Pick(Ui.Picker(p["be"]), "y");
            Ui.WaitFor(master, "y님이 마녀의 치명적 주문에 당해 사망하였습니다.");
            Ui.Pump(() => Ui.Get<frmMinichat>(p["y"], "minichat").Enabled);
            Dawn(3);
            // my picked w on the second night and gets w's role at the next dawn.
            Ui.WaitFor(p["my"], "당신의 새 역할은 늑대인간입니다.");

            Night(3);
            // After /i, in picks the dead x and takes x's role, Prophet.
            Ui.Say(p["in"], "/i");
            Ui.Pick(Ui.Picker(p["in"]), "x");
            Dawn(4);
            Ui.WaitFor(p["in"], "당신의 새 역할은 예언자입니다.");
        }

        [Fact]
        public void VotesTheSparedKingTheVeteranAndTheDiceEndTheGame()
        {
            Prepare(0, ("w", role.Werewolf), ("ow", role.Owlman), ("k", role.King), ("ve", role.Veteran), ("a", role.None));
            Begin();
            // a ticks checkBox_ap and applies its local settings before any vote starts.
            Ui.Get<CheckBox>(p["a"], "checkBox_ap").Checked = true;
            Ui.CloseMessageBox(() => Ui.Click(p["a"], "btn_localset"));

            Ui.Say(master, "/v");
            WaitAll("1차 투표가 시작되었습니다.");
            // Four votes go to k and one to w. The master's chat reports 4 for k and 0 invalid.
            Vote("w", "k", "ow", "k", "ve", "k", "a", "k", "k", "w");
            Ui.WaitFor(master, "w -> k");
            Ui.WaitFor(master, "k 님의 득표수 4 개.");
            Ui.WaitFor(master, "무효표 - 0 개.");
            Ui.Say(master, "/v");
            WaitAll("2차 투표가 시작되었습니다.");
            // k gets every vote again in the second round, yet is not executed.
            Vote("w", "k", "ow", "k", "ve", "k", "a", "k");
            WaitAll("k 님은 고귀한 귀족의 신분이므로 처형당하지 않습니다.");

            Night(1);
            // w attacks ve. ve is told of the attack and stays Playing.
            Ui.Pick(Ui.Picker(p["w"]), "ve");
            Ui.Pick(Ui.Picker(p["ow"]), "w");
            Dawn(2);
            Ui.WaitFor(p["ve"], "늑대인간에게 습격을 당했습니다.");
            Assert.Equal(state.Playing, master.clientdata.getdata("ve").st);

            Ui.Say(master, "/v");
            // times is 2 because the round-one notice from the first day is still in every chat.
            WaitAll("1차 투표가 시작되었습니다.", 2);
            Vote("ow", "w", "k", "w", "ve", "w", "a", "w", "w", "a");
            WaitAll("올빼미 인간의 지목은 w 님 입니다.");
            Ui.Say(master, "/v");
            WaitAll("2차 투표가 시작되었습니다.", 2);
            // Nobody votes in round two, so all clients wait up to 20000 ms for the vote time to
            // run out. Then w, the only werewolf, is executed by dice and the game ends.
            WaitAll("아무도 투표하지 않았습니다.", 1, 20000);
            WaitAll("w님이 처형되었습니다. (주사위 굴림)");
            WaitAll("마을사람팀이 승리하였습니다.");
            Assert.Contains("       w - 늑대인간", Ui.Chat(master));
            Assert.Contains("       k - 귀족", Ui.Chat(master));
            // The six rows are m, w, ow, k, ve and a. After the game all are spectators except a,
            // which is ready.
            Ui.Pump(() => Ui.Rows(master).Select(r => r.SubItems[1].Text).SequenceEqual(new[] { "관전", "관전", "관전", "관전", "관전", "준비" }));
        }
    }
}
