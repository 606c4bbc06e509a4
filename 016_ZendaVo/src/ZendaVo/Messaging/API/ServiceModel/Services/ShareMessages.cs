/*
 * Request and response contracts for sharing a message with users and for signing an attachment.
 * The guid in each route path binds to the property of the same name. Through IReturn, a
 * ServiceStack typed client gets the matching response type back. Each response carries only a
 * ResponseStatus.
 */
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/messages/{MessageGuid}/share", "POST")]
    [DataContract]
    public class ShareMessage : IReturn<ShareMessageResponse>
    {
        [DataMember]
        public virtual Guid MessageGuid { get; set; }

        [DataMember]
        public virtual List<Guid> UserServiceGuids { get; set; }

        [DataMember]
        public virtual string ShareType { get; set; }

        /// <summary>
        /// UserServiceGuids starts as an empty list, so a request built in code never holds a null
        /// list before guids are added.
        /// </summary>
        public ShareMessage()
        {
            UserServiceGuids = new List<Guid>();
        }
    }

    [DataContract]
    public class ShareMessageResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    [Route("/v1/attachments/{AttachmentGuid}/signature", "POST")]
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SignAttachment : IReturn<SignAttachmentResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        /// <summary>
        /// Answer is a free string; the shown code puts no limit on its values.
        /// </summary>
        [DataMember]
        public virtual string Answer { get; set; }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class SignAttachmentResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
