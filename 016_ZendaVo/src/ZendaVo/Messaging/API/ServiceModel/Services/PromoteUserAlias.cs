/*
 * Contract for a PUT on user/aliases, on both the bare and the /v1 route, that sends an email
 * alias together with the old password and a new one. The response holds only a ResponseStatus.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using MelraRia.ClientLib;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/user/aliases", "PUT")]
    [Route("/v1/user/aliases", "PUT")]
    [DataContract]
    [ComVisible(false)]
    public class PromoteUserAlias : IReturn<PromoteUserAliasResponse>
    {
        /// <summary>
        /// The alias is a plain string, and this contract does not check that it is a well-formed
        /// email address.
        /// </summary>
        [DataMember]
        public virtual string EmailAlias { get; set; }

        [DataMember]
        public virtual string OldPassword { get; set; }

        [DataMember]
        public virtual string NewPassword { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class PromoteUserAliasResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
