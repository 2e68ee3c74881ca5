// Stand-in for the Genesis UDP network library's factory, written from its callers.
namespace GenesisCore
{
    public static class InterfaceFactory
    {
        public static IGenesisUDP CreateGenesisUDP(string name)
        {
            return new GenesisUDP();
        }
    }
}
