namespace GenesisCore
{
    /// <summary>
    /// A nickname's colour, black unless the player sets one ("sc").
    /// </summary>
    public class localdata
    {
        public byte R;
        public byte G;
        public byte B;

        /// <summary>
        /// "R,G,B", e.g. "255,0,128".
        /// </summary>
        public string encoding()
        {
            return R + "," + G + "," + B;
        }

        public static localdata decoding(string s)
        {
            string[] f = s.Split(',');
            localdata l = new localdata();
            l.R = System.Convert.ToByte(f[0]);
            l.G = System.Convert.ToByte(f[1]);
            l.B = System.Convert.ToByte(f[2]);
            return l;
        }
    }
}
