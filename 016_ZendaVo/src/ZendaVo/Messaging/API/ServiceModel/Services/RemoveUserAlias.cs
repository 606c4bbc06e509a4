/*
 * Contract for a DELETE on user/aliases, on both the bare and the /v1 route, naming the alias to
 * remove. It shares its paths with PromoteUserAlias, which uses PUT, so the HTTP verb alone
 * decides which request type is bound.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using MelraRia.ClientLib;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/user/aliases", "DELETE")]
    [Route("/v1/user/aliases", "DELETE")]
    [DataContract]
    [ComVisible(false)]
    public class RemoveUserAlias : IReturn<RemoveUserAliasResponse>
    {
        [DataMember]
        public virtual string EmailAlias { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class RemoveUserAliasResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
