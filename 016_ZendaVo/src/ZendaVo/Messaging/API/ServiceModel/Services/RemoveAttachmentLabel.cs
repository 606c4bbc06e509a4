/*
 * Contract for DELETE /v1/labels/{LabelGuid}/attachments/{AttachmentGuid}. It takes both Guids
 * from the route and returns only a ResponseStatus, without implementing IZendaVoResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/labels/{LabelGuid}/attachments/{AttachmentGuid}", "DELETE")]
    [DataContract]
    public class RemoveAttachmentLabel : IReturn<RemoveAttachmentLabelResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual Guid LabelGuid { get; set; }
    }

    [DataContract]
    public class RemoveAttachmentLabelResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
