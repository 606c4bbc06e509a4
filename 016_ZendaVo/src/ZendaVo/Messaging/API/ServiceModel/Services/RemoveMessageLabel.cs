/*
 * Contract for DELETE /v1/labels/{LabelGuid}/messages/{MessageGuid}. It takes both Guids from the
 * route and returns only a ResponseStatus, following the same shape as RemoveAttachmentLabel but
 * for messages.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/labels/{LabelGuid}/messages/{MessageGuid}", "DELETE")]
    [DataContract]
    public class RemoveMessageLabel : IReturn<RemoveMessageLabelResponse>
    {
        [DataMember]
        public virtual Guid MessageGuid { get; set; }

        [DataMember]
        public virtual Guid LabelGuid { get; set; }
    }

    [DataContract]
    public class RemoveMessageLabelResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
