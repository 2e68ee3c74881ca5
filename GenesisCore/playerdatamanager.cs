using System.Collections.Generic;

namespace GenesisCore
{
    /// <summary>
    /// The player list in server order, from "sp", and each nickname's colour, from "sc".
    /// </summary>
    public class playerdatamanager
    {
        private List<playerdata> players = new List<playerdata>();
        private Dictionary<string, localdata> colours = new Dictionary<string, localdata>();

        public void clean()
        {
            players.Clear();
        }

        /// <summary>
        /// Appends one player per field, each written by playerdata.encoding.
        /// </summary>
        public void decoding(string[] fields)
        {
            foreach (string f in fields)
                players.Add(playerdata.decoding(f));
        }

        /// <summary>
        /// Reads an "sc" command: the nickname, then its colour as localdata.encoding wrote it.
        /// </summary>
        public void decodinglocal(string[] fields)
        {
            colours[fields[0]] = localdata.decoding(fields[1]);
        }

        public int getsize()
        {
            return players.Count;
        }

        public playerdata getdata(int i)
        {
            return players[i];
        }

        /// <summary>
        /// An unknown or null name gives a placeholder with a null name, Observing, no role.
        /// </summary>
        public playerdata getdata(string name)
        {
            playerdata p = players.Find(x => x.name == name);
            return p ?? new playerdata(null, state.Observing, role.None);
        }

        /// <summary>
        /// As getdata, but only a Playing player is found.
        /// </summary>
        public playerdata getalivedata(string name)
        {
            playerdata p = players.Find(x => x.name == name && x.st == state.Playing);
            return p ?? new playerdata(null, state.Observing, role.None);
        }

        /// <summary>
        /// Black for a name that has set no colour.
        /// </summary>
        public localdata getlocaldata(string name)
        {
            localdata l;
            if (name != null && colours.TryGetValue(name, out l))
                return l;
            return new localdata();
        }

        public string[] getnamelist()
        {
            return players.ConvertAll(x => x.name).ToArray();
        }

        public string[] getalivelist()
        {
            return names(x => x.st == state.Playing);
        }

        /// <summary>
        /// Null when nobody is dead.
        /// </summary>
        public string[] getdeadlist()
        {
            string[] dead = names(x => x.st == state.Death);
            return dead.Length == 0 ? null : dead;
        }

        public string[] getwerewolves()
        {
            return names(x => x.r == role.Werewolf);
        }

        public string[] getfreemasons()
        {
            return names(x => x.r == role.FreeMason);
        }

        private string[] names(System.Predicate<playerdata> match)
        {
            return players.FindAll(match).ConvertAll(x => x.name).ToArray();
        }

        /// <summary>
        /// A copy whose players and colours can change without touching this one.
        /// </summary>
        public playerdatamanager clone()
        {
            playerdatamanager c = new playerdatamanager();
            foreach (playerdata p in players)
                c.players.Add(new playerdata(p.name, p.st, p.r));
            c.colours = new Dictionary<string, localdata>(colours);
            return c;
        }

        /// <summary>
        /// Keeps only the Prepared players.
        /// </summary>
        public void refining()
        {
            players.RemoveAll(x => x.st != state.Prepared);
        }
    }
}
