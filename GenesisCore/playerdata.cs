namespace GenesisCore
{
    /// <summary>
    /// One player of the list: nickname, state and role.
    /// </summary>
    public class playerdata
    {
        public string name;
        public state st;
        public role r;

        public playerdata(string name, state st, role r)
        {
            this.name = name;
            this.st = st;
            this.r = r;
        }

        /// <summary>
        /// One "sp" field: "state,role,name". The name comes last, so it may hold commas.
        /// </summary>
        public string encoding()
        {
            return (byte)st + "," + (byte)r + "," + name;
        }

        public static playerdata decoding(string field)
        {
            string[] f = field.Split(new char[] { ',' }, 3);
            return new playerdata(f[2], (state)System.Convert.ToByte(f[0]), (role)System.Convert.ToByte(f[1]));
        }
    }
}
