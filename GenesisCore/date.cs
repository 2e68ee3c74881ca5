namespace GenesisCore
{
    /// <summary>
    /// The game's day and whether it is night: flag 0 is day, anything else night.
    /// </summary>
    public class date
    {
        private byte day;
        private byte flag;

        /// <summary>
        /// Day 1, by day.
        /// </summary>
        public date() : this(1, 0)
        {
        }

        public date(byte day, byte flag)
        {
            this.day = day;
            this.flag = flag;
        }

        public byte getday()
        {
            return day;
        }

        public byte getflag()
        {
            return flag;
        }

        /// <summary>
        /// "day,flag", as "ns", "ds" and "rd" carry it.
        /// </summary>
        public string encoding()
        {
            return day + "," + flag;
        }

        public void decoding(string s)
        {
            string[] f = s.Split(',');
            day = System.Convert.ToByte(f[0]);
            flag = System.Convert.ToByte(f[1]);
        }
    }
}
