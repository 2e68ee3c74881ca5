namespace GenesisCore
{
    /// <summary>
    /// What the PsychicKiller's scan of a target found ("rs" 22). The result is a bit set of the
    /// abilities the target used that night: 1 Prophet, 2 Bodyguard, 4 WereKiller, 8 Watcher.
    /// </summary>
    public class psychicscan
    {
        private string target;
        private byte result;

        public psychicscan(string target) : this(target, 0)
        {
        }

        public psychicscan(string target, byte result)
        {
            this.target = target;
            this.result = result;
        }

        public string gettarget()
        {
            return target;
        }

        public byte getresult()
        {
            return result;
        }

        /// <summary>
        /// "result,target". The target comes last, so it may hold commas.
        /// </summary>
        public string encoding()
        {
            return result + "," + target;
        }

        public void decoding(string s)
        {
            string[] f = s.Split(new char[] { ',' }, 2);
            result = System.Convert.ToByte(f[0]);
            target = f[1];
        }
    }
}
