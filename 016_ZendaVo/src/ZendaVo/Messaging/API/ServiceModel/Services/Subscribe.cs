/*
 * Adds notification subscriptions to a session, named by NotificationSessionToken. Unsubscribe
 * uses the same path with DELETE and removes them again. The payload list starts empty.
 */
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/notifications/subscription", "POST")]
    [DataContract]
    public class Subscribe : IReturn<SubscribeResponse>
    {
        [DataMember]
        public virtual Guid NotificationSessionToken { get; set; }

        [DataMember]
        public virtual List<SubscriptionPayload> Subscriptions { get; set; }

        public Subscribe()
        {
            Subscriptions = new List<SubscriptionPayload>();
        }
    }

    [DataContract]
    public class SubscribeResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
