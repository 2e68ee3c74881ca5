/*
 * Checks lobby behaviour with real client windows against a server process started with the
 * password "pw" on loopback: login, refused connections, chat, local commands, readiness, the
 * master's commands, rules, calls and departures. Joined connects each nick in order and waits
 * until every client's list holds them all, so each test starts from one shared, complete list.
 * The assertions read only what the windows show: the status bar, the chat box, the player list
 * rows and public fields on the form.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GenesisChatClient;
using GenesisCore;
using Xunit;

namespace GenesisChat.Tests
{
    /// <summary>
    /// The lobby's jobs: clients joined to the server stand-in on loopback, read through what
    /// their windows show.
    /// </summary>
    public class LobbyTests : IDisposable
    {
        /// <summary>
        /// Each test instance starts its own server that requires "pw", and Joined passes that
        /// password for every client.
        /// </summary>
        private ServerProcess server = new ServerProcess("pw");

        public void Dispose()
        {
            Ui.CloseAll();
            server.Dispose();
        }

        /// <summary>
        /// The clients connect one after another and none is awaited on its own. The pump waits
        /// until every list has one row per nick, so "a","b","c" needs three rows in each. c[i] is
        /// the client for nicks[i].
        /// </summary>
        private frmClient[] Joined(params string[] nicks)
        {
            frmClient[] c = nicks.Select(n => Ui.Join(server.Port, n, "pw")).ToArray();
            Ui.Pump(() => c.All(x => Ui.Rows(x).Length == nicks.Length));
            return c;
        }

        [Fact]
        public void LoginOpensTheChatAndTheOthersSeeTheArrival()
        {
            // b joins after a, so b shows a full login and a shows the arrival of someone else.
            frmClient[] c = Joined("a", "b");
            Assert.Equal("Authenticated with server.", Ui.Status(c[1]));
            // After login the main tab control moves to index 1.
            Assert.Equal(1, Ui.Get<TabControl>(c[1], "tcMain").SelectedIndex);
            Assert.Contains("서버에 접속 되었습니다.", Ui.Chat(c[1]));
            Assert.Contains("\"/?\" 를 타이핑 하시면", Ui.Chat(c[1]));
            Ui.WaitFor(c[0], "b님이 접속하셨습니다.");
            Assert.Equal(new[] { "01. a", "02. b" }, Ui.Rows(c[0]).Select(r => r.Text));
        }

        [Fact]
        public void RefusedOrUnansweredConnectionsSayWhyAndConnectWorksAgain()
        {
            frmClient a = Joined("a")[0];
            // x listens on its own free port but is not connected, so it can try several logins in
            // a row.
            frmClient x = Ui.NewClient();
            Ui.Start(x, Ui.FreePort());
            Button connect = Ui.Get<Button>(x, "btnConnect");

            Ui.Connect(x, server.Port, "x", "wrong");
            // Each refusal must also enable btnConnect again, so that the next attempt can be
            // clicked.
            Ui.Pump(() => Ui.Status(x).Contains("Wrong password") && connect.Enabled);
            Ui.Connect(x, server.Port, "a", "pw");
            Ui.Pump(() => Ui.Status(x).Contains("Nickname in use") && connect.Enabled);
            // This is a's own listening port, read from a's txtPort, so the request reaches a
            // client and not the server.
            Ui.Connect(x, int.Parse(Ui.Get<TextBox>(a, "txtPort").Text), "x", "pw");
            Ui.Pump(() => Ui.Status(x) == "Connection rejected - Can't connect directly to a chat client" && connect.Enabled);
            // The port was free when it was found and nothing listens on it, so the request times
            // out. The wait allows 6000 ms for that.
            int nobody = Ui.FreePort();
            Ui.Connect(x, nobody, "x", "pw");
            Ui.Pump(() => Ui.Status(x) == "Connection request to 127.0.0.1:" + nobody + " timed out.", 6000);

            // After four failures the same client still logs in, and btnConnect stays disabled
            // while it is connected.
            Ui.Connect(x, server.Port, "x", "pw");
            Ui.Pump(() => Ui.Status(x) == "Authenticated with server." && !connect.Enabled);
        }

        [Fact]
        public void ChatLinesReachTheOthersInTheSendersColour()
        {
            frmClient[] c = Joined("a", "b");
            // a turns on name colour with red at 255. The MessageBox that the local apply opens is
            // closed and its text is compared.
            Ui.Get<CheckBox>(c[0], "checkBox_nickcolor").Checked = true;
            Ui.Get<NumericUpDown>(c[0], "numericUpDown_colorR").Value = 255;
            Assert.Equal("개인 설정이 적용되었습니다.", Ui.CloseMessageBox(() => Ui.Click(c[0], "btn_localset")));
            // b's local data for a shows R 255 once the setting has reached b.
            Ui.Pump(() => c[1].clientdata.getlocaldata("a").R == 255);

            Ui.Say(c[0], "안녕하세요");
            Ui.WaitFor(c[1], "a> 안녕하세요");
            // The sender sees its own line exactly once.
            Assert.Single(Regex.Matches(Ui.Chat(c[0]), "a> 안녕하세요"));
        }

        [Fact]
        public void LocalCommandsPrintToggleAndClear()
        {
            // Each result is asserted right after Say with no pumping, so these commands print in
            // the client itself.
            frmClient a = Joined("a")[0];
            Ui.Say(a, "/?");
            Assert.Contains("일반 명령어", Ui.Chat(a));
            Assert.Contains("/callall - 전원을 호출합니다.", Ui.Chat(a));
            Ui.Say(a, "/rule");
            // A fresh server starts with the Classic rule.
            Assert.Contains("룰 - Classic", Ui.Chat(a));
            Assert.Contains("투표가 2 회 부결될 경우", Ui.Chat(a));
            // /as toggles, so two calls end where they began.
            Ui.Say(a, "/as");
            Assert.Contains("자동 스크롤이 꺼졌습니다.", Ui.Chat(a));
            Ui.Say(a, "/as");
            Assert.Contains("자동 스크롤이 켜졌습니다.", Ui.Chat(a));
            // /c leaves the chat box as the empty string.
            Ui.Say(a, "/c");
            Assert.Equal("", Ui.Chat(a));
        }

        [Fact]
        public void PrepareShowsInEveryListAndTheMasterMayNotPlay()
        {
            // Row 1 is b. /p toggles between the two states, and the ready state is drawn in
            // green.
            frmClient[] c = Joined("a", "b");
            Ui.Say(c[1], "/p");
            Ui.Pump(() => Ui.Rows(c[0])[1].SubItems[1].Text == "준비");
            Assert.Equal(Color.Green, Ui.Rows(c[0])[1].ForeColor);
            Ui.Say(c[1], "/p");
            Ui.Pump(() => Ui.Rows(c[0])[1].SubItems[1].Text == "관전");

            // Once a is master, /p from a is refused and a's own row stays in the spectator state.
            Ui.Say(c[0], "/gm");
            Ui.Pump(() => c[0].master == "a");
            Ui.Say(c[0], "/p");
            Assert.Contains("마스터는 현재 룰에선 플레이 할 수 없습니다.", Ui.Chat(c[0]));
            Assert.Equal("관전", Ui.Rows(c[0])[0].SubItems[1].Text);
        }

        [Fact]
        public void MasterIsTakenHandedOnAndGivenUp()
        {
            frmClient[] c = Joined("a", "b");
            Ui.Say(c[0], "/gm");
            Ui.Pump(() => c.All(x => x.master == "a"));
            Assert.True(Ui.Get<Button>(c[0], "btnApply").Enabled);
            // b sends /gm and /qm while a is still master. The handover below still has to go from
            // a to b.
            Ui.Say(c[1], "/gm");
            Ui.Say(c[1], "/qm");

            // /sm opens a frmList with that title. Picking a, the current master, yields a
            // MessageBox, which is closed and read.
            Ui.Say(c[0], "/sm");
            Ui.Pump(() => Application.OpenForms.OfType<frmList>().Any(f => f.Text == "새 마스터를 선택하세요."));
            Assert.Equal("마스터가 될 다른사람을 선택해야 합니다.", Ui.CloseMessageBox(() => Ui.Pick(Ui.Picker(), "a")));
            // With no client given, Picker returns the last visible frmList, here the one /sm
            // opened.
            Ui.Pick(Ui.Picker(), "b");
            Ui.Pump(() => c.All(x => x.master == "b"));

            // /qm from the master leaves every client's master field null.
            Ui.Say(c[1], "/qm");
            Ui.Pump(() => c.All(x => x.master == null));
        }

        [Fact]
        public void CallsReachTheirTargets()
        {
            frmClient[] c = Joined("a", "b", "c");
            Ui.Say(c[0], "/gm");
            Ui.Pump(() => c.All(x => x.master == "a"));

            // /call opens a picker, and picking oneself is refused through a MessageBox.
            Ui.Say(c[0], "/call");
            Assert.Equal("자기 자신을 호출 할 수 없습니다.", Ui.CloseMessageBox(() => Ui.Pick(Ui.Picker(), "a")));
            Ui.Pick(Ui.Picker(), "b");
            Ui.WaitFor(c[1], "마스터가 당신을 호출하였습니다.");
            Ui.Say(c[0], "/callall");
            Ui.WaitFor(c[2], "마스터가 전원을 호출하였습니다.");
            // /callm from b reaches only the master a. c must show neither the personal call nor
            // b's call.
            Ui.Say(c[1], "/callm");
            Ui.WaitFor(c[0], "b님이 당신을 호출했습니다.");
            Assert.DoesNotContain("마스터가 당신을 호출하였습니다.", Ui.Chat(c[2]));
            Assert.DoesNotContain("호출했습니다.", Ui.Chat(c[2]));
        }

        [Fact]
        public void RollRefreshAndCheck()
        {
            frmClient[] c = Joined("a", "b");
            // The rolled number is taken from a's chat and must lie in 1 to 100.
            Ui.Say(c[1], "/roll");
            Ui.Pump(() => Regex.IsMatch(Ui.Chat(c[0]), "b님이 주사위를 굴려 \\d+가 나왔습니다"));
            int n = int.Parse(Regex.Match(Ui.Chat(c[0]), "굴려 (\\d+)가").Groups[1].Value);
            Assert.InRange(n, 1, 100);

            Ui.Say(c[1], "/refresh");
            Ui.WaitFor(c[1], "b님이 데이터를 갱신하였습니다.");

            // With a as master and b ready, /check on a lists exactly one ready player, b.
            Ui.Say(c[0], "/gm");
            Ui.Say(c[1], "/p");
            Ui.Pump(() => c[0].master == "a" && Ui.Rows(c[0])[1].SubItems[1].Text == "준비");
            Ui.Say(c[0], "/check");
            Assert.Matches("준비된 사람 목록 \\(1명\\)\r?\n       b\r?\n", Ui.Chat(c[0]));
        }

        [Fact]
        public void ApplyButtonsSendTheRuleToEveryoneAndLaterJoiners()
        {
            frmClient[] c = Joined("a", "b");
            Ui.Say(c[0], "/gm");
            Ui.Pump(() => Ui.Get<Button>(c[0], "btnApply").Enabled);
            // Free is chosen with one prophet, a night time of 20, votedown 0 and a public vote. b
            // then holds gametype 3, timenight 20 and publicvote true.
            c[0].radioButton_free.Checked = true;
            frmFree f = Application.OpenForms.OfType<frmFree>().Single();
            Ui.Get<NumericUpDown[]>(f, "numericUpDown_count")[(int)role.Prophet].Value = 1;
            Ui.Click(f, "btnOK");
            Ui.Get<NumericUpDown>(c[0], "numericUpDown_night").Value = 20;
            Ui.Get<NumericUpDown>(c[0], "numericUpDown_votedown").Value = 0;
            Ui.Get<CheckBox>(c[0], "checkBox_publicvote").Checked = true;
            Assert.Equal("룰이 적용되었습니다.", Ui.CloseMessageBox(() => Ui.Click(c[0], "btnApply")));

            Ui.WaitFor(c[1], "룰이 변경되었습니다.");
            Assert.Equal(3, c[1].gamerule.gametype);
            Assert.Equal(20, c[1].gamerule.timenight);
            Assert.True(c[1].gamerule.publicvote);
            // A client that joins after the change waits until FreeRules has arrived, and then
            // prints the same rule as b.
            frmClient late = Ui.Join(server.Port, "c", "pw");
            Ui.Pump(() => Ui.Rows(late).Length == 3 && late.FreeRules != null);
            foreach (frmClient x in new[] { c[1], late })
            {
                Ui.Say(x, "/rule");
                Assert.Contains("룰 - Free", Ui.Chat(x));
                Assert.Contains("Prophet - 1 명", Ui.Chat(x));
                // Werewolf shows 1 even though only the Prophet count was set, and Bodyguard does
                // not appear at all.
                Assert.Contains("Werewolf - 1 명", Ui.Chat(x));
                Assert.DoesNotContain("Bodyguard", Ui.Chat(x));
                Assert.Contains("밤의 시간 - 20 초", Ui.Chat(x));
                Assert.Contains("주사위 굴림 처형을 사용하지 않습니다.", Ui.Chat(x));
            }
        }

        [Fact]
        public void AutoClearEmptiesTheChatBoxAtItsThreshold()
        {
            frmClient[] c = Joined("a", "b");
            // b clears its box at 30 lines. After a sends 30 lines, the login line is gone and the
            // box begins with one of a's lines.
            Ui.Get<CheckBox>(c[1], "checkBox_autoclear").Checked = true;
            Ui.Get<NumericUpDown>(c[1], "numericUpDown_autoclear").Value = 30;
            Ui.CloseMessageBox(() => Ui.Click(c[1], "btn_localset"));
            for (int i = 1; i <= 30; i++)
            {
                Ui.Say(c[0], "줄 " + i);
                // The trailing line break makes the match cover the whole line, so "a> 줄 1" cannot
                // be matched by part of a longer line such as "a> 줄 10".
                Ui.WaitFor(c[1], "a> 줄 " + i + "\r\n");
            }
            Assert.DoesNotContain("서버에 접속 되었습니다.", Ui.Chat(c[1]));
            Assert.StartsWith("a> 줄 ", Ui.Chat(c[1]));
        }

        [Fact]
        public void DeparturesAndKicksLeaveTheList()
        {
            frmClient[] c = Joined("a", "b", "c");
            // b closes its window, a prints b's departure, and a's list drops to two rows.
            c[1].Close();
            Ui.WaitFor(c[0], "b님이 접속을 종료하셨습니다.");
            Ui.Pump(() => Ui.Rows(c[0]).Length == 2);

            // The kick is typed into the server console. c shows the kick in its status bar with
            // btnStart enabled again, and a's list then holds only a.
            server.Kick("c");
            Ui.Pump(() => Ui.Status(c[2]) == "Kicked from server...");
            Assert.True(Ui.Get<Button>(c[2], "btnStart").Enabled);
            Ui.WaitFor(c[0], "c님이 접속을 종료하셨습니다.");
            Assert.Equal(new[] { "01. a" }, Ui.Rows(c[0]).Select(r => r.Text));
        }
    }
}
