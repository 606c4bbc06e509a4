using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using MelraRia.ClientLib;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/user/quotas", "GET")]
    [DataContract]
    public class GetUserQuotas : IReturn<GetUserQuotasResponse>
    {        
    }

    /// <summary>
    /// This response does not implement IZendaVoResponse, so code that handles responses
    /// through that interface will not see it.
    /// </summary>
    [DataContract]
    public class GetUserQuotasResponse
    {
        /// <summary>
        /// The quota counts are plain ints, so a missing value reads as zero rather than as
        /// unknown.
        /// </summary>
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
        [DataMember]
        public virtual int DailyInvitesAllowed { get; set; }
        [DataMember]
        public virtual int DailyMessagesAllowed { get; set; }
        [DataMember]
        public virtual int DailyMessagesLeft { get; set; }
        [DataMember]
        public virtual int DailyInvitesLeft { get; set; }
    }
}
