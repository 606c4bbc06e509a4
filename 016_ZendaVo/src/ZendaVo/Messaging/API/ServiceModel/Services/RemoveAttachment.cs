/*
 * Contract for a DELETE on messages/{MessageGuid}/attachments/{AttachmentGuid}, on both the bare
 * and the /v1 route. Both Guids are bound from the route, and the response carries only a
 * ResponseStatus.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/messages/{MessageGuid}/attachments/{AttachmentGuid}", "DELETE")]
    [Route("/v1/messages/{MessageGuid}/attachments/{AttachmentGuid}", "DELETE")]
    [DataContract]
    [ComVisible(false)]
    public class RemoveAttachment : IReturn<RemoveAttachmentResponse>
    {
        [DataMember]
        public virtual Guid MessageGuid { get; set; }

        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }
    }

    [ComVisible(false)]
    public class RemoveAttachmentResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
