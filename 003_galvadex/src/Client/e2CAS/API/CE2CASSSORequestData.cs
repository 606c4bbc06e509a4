/*
 * Request payload for the SSO command; the constructor casts its first two arguments to user id
 * and password.
 */
namespace galvadex.Client.e2CAS.API
{
    class CE2CASSSORequestData : IE2CASRequestData
    {
        public string userId { get; set; }
        public string password { get; set; }

        public CE2CASSSORequestData(params object[] args)
        {
            userId = (string)args[0];
            password = (string)args[1];
        }
    }
}
