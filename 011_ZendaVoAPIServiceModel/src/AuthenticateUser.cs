/*
 * Login request accepted on three routes, the last with no verb limit, answered with a session id
 * and user name.
 */
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/authenticate", "POST")]
    [Route("/json/syncreply/Auth", "POST")]
    [Route("/auth")]
    [DataContract]
    public class AuthenticateUser : IReturn<AuthenticateUserResponse>
    {
        [DataMember]
        public virtual string UserName { get; set; }

        [DataMember]
        public virtual string Password { get; set; }

        /// <summary>
        /// Nullable, so leaving it out of the request differs from sending false.
        /// </summary>
        [DataMember]
        public virtual bool? RememberMe { get; set; }
    }

    [DataContract]
    public class AuthenticateUserResponse : BaseResponse
    {
        [DataMember]
        public virtual string SessionId { get; set; }

        [DataMember]
        public virtual string UserName { get; set; }
    }
}
