/*
 * Reply to SSO: a list of PENs, each with an email, unread count text and PEN info.
 */
namespace galvadex.Client.e2CAS.API
{
    class CE2CASSSOResponseData 
    {
        public CE2CASSSOPEN[] penList { get; set; }
    }

    class CE2CASSSOPEN
    {
        public string email { get; set; }
        public string unreadCount { get; set; }
        public CE2CASPENInfo penInfo { get; set; }
    }
}
