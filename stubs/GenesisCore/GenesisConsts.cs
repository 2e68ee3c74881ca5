// Stand-in for the Genesis UDP network library's constants, written from its callers.
namespace GenesisCore
{
    public static class GenesisConsts
    {
        /// <summary>
        /// Sent with the login; a server refuses another version.
        /// </summary>
        public const string VERSION = "1.0";
        /// <summary>
        /// The login command's opcode; no game command uses it.
        /// </summary>
        public const string OPCODE_LOGINDETAILS = "LOGIN";
        /// <summary>
        /// Several clients may run on one machine.
        /// </summary>
        public static readonly bool ALLOWSTACKING = true;
    }
}
