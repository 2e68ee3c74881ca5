namespace GenesisCore
{
    /// <summary>
    /// A player's state, sent as its byte value: printstate and the "sp" colours index it.
    /// </summary>
    public enum state : byte
    {
        Observing,
        Prepared,
        Playing,
        Death
    }
}
