namespace GenesisCore
{
    /// <summary>
    /// The game's rule, as the master sets it on the Options tab ("sr", "sR"). A new rule holds
    /// that tab's designer values.
    /// </summary>
    public class rule
    {
        /// <summary>
        /// 0 Classic, 1 Advanced, 2 Compact, 3 Free.
        /// </summary>
        public byte gametype = 0;
        public byte timenight = 15;
        public byte vote1st = 15;
        public byte vote2nd = 12;
        public byte skip = 1;
        /// <summary>
        /// Rejected second votes before a dice execution; 255 turns it off.
        /// </summary>
        public byte votedown = 2;
        public bool masterplays;
        public bool guardself;
        public bool cankillwolf;
        public bool publicvote;
        public bool ghostvote;
        public bool mustkill;

        /// <summary>
        /// The fields of "sr": the six numbers, then the six switches as 0/1.
        /// </summary>
        public string[] encoding()
        {
            return new string[] { gametype.ToString(), timenight.ToString(), vote1st.ToString(), vote2nd.ToString(),
                                  skip.ToString(), votedown.ToString(), flag(masterplays), flag(guardself),
                                  flag(cankillwolf), flag(publicvote), flag(ghostvote), flag(mustkill) };
        }

        public void decoding(string[] f)
        {
            gametype = System.Convert.ToByte(f[0]);
            timenight = System.Convert.ToByte(f[1]);
            vote1st = System.Convert.ToByte(f[2]);
            vote2nd = System.Convert.ToByte(f[3]);
            skip = System.Convert.ToByte(f[4]);
            votedown = System.Convert.ToByte(f[5]);
            masterplays = f[6] == "1";
            guardself = f[7] == "1";
            cankillwolf = f[8] == "1";
            publicvote = f[9] == "1";
            ghostvote = f[10] == "1";
            mustkill = f[11] == "1";
        }

        private static string flag(bool b)
        {
            return b ? "1" : "0";
        }
    }
}
