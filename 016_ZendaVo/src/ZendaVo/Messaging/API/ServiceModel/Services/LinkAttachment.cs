/*
 * Contract for a PUT that links an attachment to a message, on both the bare and the /v1 route.
 * The response carries only a ResponseStatus.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/messages/{MessageGuid}/attachments/{AttachmentGuid}/link", "PUT")]
    [Route("/v1/messages/{MessageGuid}/attachments/{AttachmentGuid}/link", "PUT")]
    [DataContract]
    [ComVisible(false)]
    public class LinkAttachment : IReturn<LinkAttachmentResponse>
    {
        /// <summary>
        /// Both Guids are filled from the {MessageGuid} and {AttachmentGuid} route segments of the
        /// same names, so the request needs no body.
        /// </summary>
        [DataMember]
        public virtual Guid MessageGuid { get; set; }

        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class LinkAttachmentResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
