/*
 * Tests GenesisCore's data types without a network or a form: player-list lookups, cloning and
 * refining, the colour table, the encode-decode round trips of rule, date, freeruleset and
 * psychicscan, and a free rule's player count and messages. Players gives three of the tests a
 * fresh fixture of four players, one each in Playing, Prepared, Observing and Death.
 */
using GenesisCore;
using Xunit;

namespace GenesisChat.Tests
{
    /// <summary>
    /// The GenesisCore rules that the client's jobs rest on.
    /// </summary>
    public class CoreTests
    {
        /// <summary>
        /// Each player is encoded and the strings are handed to decoding, so the fixture itself
        /// goes through both; the comma in "a,b" checks that a comma inside a name survives them.
        /// </summary>
        private static playerdatamanager Players()
        {
            playerdatamanager m = new playerdatamanager();
            m.decoding(new string[] {
                new playerdata("늑대", state.Playing, role.Werewolf).encoding(),
                new playerdata("a,b", state.Prepared, role.None).encoding(),
                new playerdata("관객", state.Observing, role.None).encoding(),
                new playerdata("시체", state.Death, role.Medium).encoding() });
            return m;
        }

        [Fact]
        public void PlayerListDecodesInOrderAndAnswersLookups()
        {
            playerdatamanager m = Players();
            Assert.Equal(new[] { "늑대", "a,b", "관객", "시체" }, m.getnamelist());
            Assert.Equal(state.Prepared, m.getdata(1).st);
            Assert.Equal(role.Medium, m.getdata("시체").r);
            // Only the Playing player counts as alive and only the Death one as dead, so the
            // Prepared and Observing players are in neither list.
            Assert.Equal(new[] { "늑대" }, m.getalivelist());
            Assert.Equal(new[] { "시체" }, m.getdeadlist());
            Assert.Equal(new[] { "늑대" }, m.getwerewolves());
            Assert.Empty(m.getfreemasons());

            // getdata finds anyone, getalivedata only the living; both give the placeholder otherwise.
            foreach (playerdata p in new[] { m.getdata("없음"), m.getdata(null), m.getalivedata("시체"), m.getalivedata(null) })
            {
                Assert.Null(p.name);
                Assert.Equal(state.Observing, p.st);
                Assert.Equal(role.None, p.r);
            }
            Assert.Equal("늑대", m.getalivedata("늑대").name);

            // After clean the size is 0 and getdeadlist gives null, not an empty array.
            m.clean();
            Assert.Equal(0, m.getsize());
            Assert.Null(m.getdeadlist());
        }

        [Fact]
        public void RefiningACloneKeepsOnlyThePreparedAndLeavesTheOriginal()
        {
            playerdatamanager m = Players();
            playerdatamanager ready = m.clone();
            // Refining the clone keeps only the Prepared player while the original keeps all 4,
            // and a state changed in the clone must leave the original alone, so the clone must
            // hold its own player entries.
            ready.refining();
            Assert.Equal(new[] { "a,b" }, ready.getnamelist());
            Assert.Equal(4, m.getsize());

            ready.getdata(0).st = state.Observing;
            Assert.Equal(state.Prepared, m.getdata("a,b").st);
        }

        [Fact]
        public void ColoursAreBlackUntilSet()
        {
            playerdatamanager m = Players();
            localdata l = new localdata { R = 255, G = 0, B = 128 };
            // decodinglocal takes a name followed by its encoded colour; a player given none, and
            // a null name, must both read back 0, 0, 0.
            m.decodinglocal(new[] { "늑대", l.encoding() });
            localdata got = m.getlocaldata("늑대");
            Assert.Equal(new byte[] { 255, 0, 128 }, new[] { got.R, got.G, got.B });
            foreach (localdata black in new[] { m.getlocaldata("시체"), m.getlocaldata(null) })
                Assert.Equal(new byte[] { 0, 0, 0 }, new[] { black.R, black.G, black.B });
        }

        [Fact]
        public void EachDecodingReadsWhatItsEncodingWrote()
        {
            // 0 and 255 test both ends of a byte, and of the six booleans only guardself and
            // mustkill, the two set here, must come back true.
            rule r = new rule { gametype = 3, timenight = 12, vote1st = 45, vote2nd = 20, skip = 0, votedown = 255, guardself = true, mustkill = true };
            rule r2 = new rule();
            r2.decoding(r.encoding());
            Assert.Equal(new object[] { (byte)3, (byte)12, (byte)45, (byte)20, (byte)0, (byte)255, false, true, false, false, false, true },
                         new object[] { r2.gametype, r2.timenight, r2.vote1st, r2.vote2nd, r2.skip, r2.votedown, r2.masterplays, r2.guardself, r2.cankillwolf, r2.publicvote, r2.ghostvote, r2.mustkill });

            // A new date starts at day 1, flag 0, and decoding date(7, 1) must replace both.
            date d = new date();
            Assert.Equal(1, d.getday());
            Assert.Equal(0, d.getflag());
            d.decoding(new date(7, 1).encoding());
            Assert.Equal(7, d.getday());
            Assert.Equal(1, d.getflag());

            freeruleset f = new freeruleset { possesed_A = true };
            f.rolecount[(int)role.Werewolf] = 2;
            f.rolecount[(int)role.WerewolfKing] = 1;
            freeruleset f2 = new freeruleset();
            f2.decoding(f.encoding());
            // Assert.Equal compares the two arrays element by element, so every role count must
            // match.
            Assert.Equal(f.rolecount, f2.rolecount);
            Assert.Equal(new[] { false, true, false }, new[] { f2.werewolf_A, f2.possesed_A, f2.medium_A });

            psychicscan s = new psychicscan(null);
            s.decoding(new psychicscan("x,y", 5).encoding());
            Assert.Equal("x,y", s.gettarget());
            Assert.Equal(5, s.getresult());
        }

        [Fact]
        public void FreeRuleCountsItsPlayersAndListsOnlyDealtRoles()
        {
            freeruleset f = new freeruleset();
            // An empty rule needs 0 players, and the minimum is the sum of the counts: 2 + 1 + 3 =
            // 6.
            Assert.Equal(0, f.getminclient());
            f.rolecount[(int)role.Werewolf] = 2;
            f.rolecount[(int)role.Prophet] = 1;
            f.rolecount[(int)role.PsychicKiller] = 3;
            Assert.Equal(6, f.getminclient());

            // "/rule" prints the first four lines always, a later one only when it holds no "0".
            string[] msg = f.getrolemsg();
            Assert.Contains("6", msg[0]);
            Assert.Contains("False", msg[1]);
            // IndexOf gives each line's first equal position; roles dealt 0 give lines holding a 0
            // and drop out, leaving the three dealt roles with their counts.
            string[] shown = System.Array.FindAll(msg, m => System.Array.IndexOf(msg, m) > 3 && !m.Contains("0"));
            Assert.Equal(new[] { "Werewolf - 2 명", "Prophet - 1 명", "PsychicKiller - 3 명" }, shown);
        }
    }
}
