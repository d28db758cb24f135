/*
 * Account-binding data made of an email, a password and a Facebook id, each starting as an empty
 * string.
 */
using OBNONO.Security;
using Newtonsoft.Json;

namespace Wing
{
    public class WingBindAccount
    {
        public string email = string.Empty;
        public string password = string.Empty;
        public string facebookId = string.Empty;

        public WingBindAccount()
        {

        }
    }
}
