namespace GenesisCore
{
    /// <summary>
    /// A player's role, sent as its byte value. The order follows frmClient.initprintname.
    /// </summary>
    public enum role : byte
    {
        None,
        Werewolf,
        Possessed,
        Rat,
        Prophet,
        Bodyguard,
        Medium,
        FreeMason,
        Owlman,
        Mythomaniac,
        Watcher,
        WereKiller,
        Shaman,
        Bewitched,
        Inheritor,
        King,
        Veteran,
        PsychicKiller,
        WerewolfKing
    }
}
