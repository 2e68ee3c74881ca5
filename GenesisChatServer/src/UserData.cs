/*
 * Carries a user's nickname as a plain public field.
 */
namespace GenesisChatServer
{
    public class UserData
    {
        /// <summary>
        /// Null until assigned, with no format or uniqueness check here.
        /// </summary>
        public string NickName;
    }
}
