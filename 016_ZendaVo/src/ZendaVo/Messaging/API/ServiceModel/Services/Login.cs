/*
 * Contracts for a login POST on the bare and the /v1 route. A username and password go in, and a
 * session token comes back with the response status.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using MelraRia.ClientLib;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/login", "POST")]
    [Route("/v1/login", "POST")]
    [DataContract]
    [ComVisible(false)]
    public class Login : IReturn<LoginResponse>
    {
        [DataMember]
        public virtual string Username { get; set; }

        [DataMember]
        public virtual string Password { get; set; }

        /// <summary>
        /// Nullable, so a client that leaves it out sends null, which stays distinct from an
        /// explicit false.
        /// </summary>
        [DataMember]
        public virtual bool? Cookieless { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class LoginResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual string SessionToken { get; set; }
    }
}
