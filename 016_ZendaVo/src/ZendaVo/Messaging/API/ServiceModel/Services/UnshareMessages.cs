/*
 * Removes users' access to a message, the reverse of ShareMessage, through DELETE on the same
 * path. UserServiceGuids starts empty, and an UnshareReason may be sent.
 */
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/messages/{MessageGuid}/share", "DELETE")]
    [DataContract]
    public class UnshareMessage : IReturn<UnshareMessageResponse>
    {
        [DataMember]
        public virtual Guid MessageGuid { get; set; }

        [DataMember]
        public virtual List<Guid> UserServiceGuids { get; set; }

        [DataMember]
        public virtual string UnshareReason { get; set; }

        public UnshareMessage()
        {
            UserServiceGuids = new List<Guid>();
        }
    }

    [DataContract]
    public class UnshareMessageResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
