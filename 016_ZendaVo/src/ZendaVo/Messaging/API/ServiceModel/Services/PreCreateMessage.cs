/*
 * Contracts for a POST to /messages/ and /v1/messages/, which take optional settings for a new
 * message and return its MessageGuid. ParentGuid and CampaignGuid are nullable, so leaving them
 * out gives null instead of Guid.Empty. The string fields are null when not sent.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using MelraRia.ClientLib;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/messages/", "POST")]
    [Route("/v1/messages/", "POST")]
    [DataContract]
    [ComVisible(false)]
    public class PreCreateMessage : IReturn<PreCreateMessageResponse>
    {
        [DataMember]
        public virtual string ActionCode { get; set; }

        [DataMember]
        public virtual Guid? ParentGuid { get; set; }

        [DataMember]
        public virtual string Password { get; set; }

        [DataMember]
        public virtual string AuthAuditToken { get; set; }

        [DataMember]
        public virtual Guid? CampaignGuid { get; set; }

        [DataMember]
        public virtual string ExternalMessageId { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class PreCreateMessageResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        /// <summary>
        /// Not nullable, so a response that never sets it carries Guid.Empty.
        /// </summary>
        [DataMember]
        public virtual Guid MessageGuid { get; set; }
    }
}
