/*
 * Contract for a logout POST on the bare and the /v1 route. The request is empty and the response
 * holds only a ResponseStatus, so the session being ended is not named in the body.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using MelraRia.ClientLib;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/logout", "POST")]
    [Route("/v1/logout", "POST")]
    [DataContract]
    [ComVisible(false)]
    public class Logout : IReturn<LogoutResponse>
    {

    }

    [DataContract]
    [ComVisible(false)]
    public class LogoutResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
