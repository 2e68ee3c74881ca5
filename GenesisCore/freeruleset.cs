namespace GenesisCore
{
    /// <summary>
    /// The Free rule: how many of each role are dealt (villagers fill the rest) and three ability
    /// switches.
    /// </summary>
    public class freeruleset
    {
        /// <summary>
        /// A count per role, indexed by the role's byte: rolecount[1] is the werewolves.
        /// rolecount[0], the villagers, is not dealt by count.
        /// </summary>
        public int[] rolecount = new int[19];
        public bool werewolf_A;
        public bool possesed_A;
        public bool medium_A;

        /// <summary>
        /// The players its counts deal.
        /// </summary>
        public int getminclient()
        {
            int n = 0;
            for (int i = 1; i < rolecount.Length; i++)
                n += rolecount[i];
            return n;
        }

        /// <summary>
        /// The lines "/rule" prints: four that it always shows, then one per dealt role, which it
        /// leaves out when the count is 0.
        /// </summary>
        public string[] getrolemsg()
        {
            string[] msg = new string[rolecount.Length + 3];
            msg[0] = "최소 인원 - " + getminclient() + " 명";
            msg[1] = "늑대인간 참살 - " + werewolf_A;
            msg[2] = "똘마니 늑대확인 - " + possesed_A;
            msg[3] = "영매사 상세 판별 - " + medium_A;
            for (int i = 1; i < rolecount.Length; i++)
                msg[i + 3] = (role)i + " - " + rolecount[i] + " 명";
            return msg;
        }

        /// <summary>
        /// The one field of "fr": the counts of roles 1 to 18, then the three switches as 0/1,
        /// all comma-separated.
        /// </summary>
        public string encoding()
        {
            string s = "";
            for (int i = 1; i < rolecount.Length; i++)
                s += rolecount[i] + ",";
            return s + (werewolf_A ? 1 : 0) + "," + (possesed_A ? 1 : 0) + "," + (medium_A ? 1 : 0);
        }

        public void decoding(string s)
        {
            string[] f = s.Split(',');
            for (int i = 1; i < rolecount.Length; i++)
                rolecount[i] = System.Convert.ToInt32(f[i - 1]);
            werewolf_A = f[18] == "1";
            possesed_A = f[19] == "1";
            medium_A = f[20] == "1";
        }
    }
}
