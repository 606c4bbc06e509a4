/*
 * Removes users' access to an attachment through DELETE on the share path. The users are given by
 * UserServiceGuids, which starts empty, and an optional UnshareReason string goes with them.
 */
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/attachments/{AttachmentGuid}/share", "DELETE")]
    [DataContract]
    public class UnshareAttachment : IReturn<UnshareAttachmentResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual List<Guid> UserServiceGuids { get; set; }

        [DataMember]
        public virtual string UnshareReason { get; set; }

        public UnshareAttachment()
        {
            UserServiceGuids = new List<Guid>();
        }
    }

    [DataContract]
    public class UnshareAttachmentResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
