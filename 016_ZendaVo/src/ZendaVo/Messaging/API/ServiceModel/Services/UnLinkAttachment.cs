/*
 * Unlinks one attachment from one message through PUT. Both guids bind from the path. It is served
 * on two routes, with and without the /v1 prefix, so both map to the same request type.
 */
using ServiceStack;
using System.Runtime.Serialization;
using System;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/messages/{MessageGuid}/attachments/{AttachmentGuid}/unlink", "PUT")]
    [Route("/messages/{MessageGuid}/attachments/{AttachmentGuid}/unlink", "PUT")]
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UnLinkAttachment : IReturn<UnLinkAttachmentResponse>
    {
        [DataMember]
        public virtual Guid MessageGuid { get; set; }

        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }
    }

    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UnLinkAttachmentResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
