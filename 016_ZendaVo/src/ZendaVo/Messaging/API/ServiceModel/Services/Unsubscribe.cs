/*
 * Removes notification subscriptions from a session. It is the DELETE on Subscribe's path and
 * takes subscription guids rather than payloads. RemoveAll is a nullable bool.
 */
using ServiceStack;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/notifications/subscription", "DELETE")]
    [DataContract]
    public class Unsubscribe : IReturn<UnsubscribeResponse>
    {
        [DataMember]
        public virtual Guid NotificationSessionToken { get; set; }

        [DataMember]
        public virtual List<Guid> Subscriptions { get; set; }

        [DataMember]
        public virtual bool? RemoveAll { get; set; }

        /// <summary>
        /// Subscriptions starts as an empty list, so RemoveAll can be sent with no guids at all.
        /// </summary>
        public Unsubscribe()
        {
            Subscriptions = new List<Guid>();
        }
    }

    [DataContract]
    public class UnsubscribeResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
