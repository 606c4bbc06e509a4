using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    /// <summary>
    /// This request takes a notification session token, not the signed-in user context the other
    /// requests use.
    /// </summary>
    [Route("/v1/notifications/subscriptions", "GET")]
    [DataContract]
    public class GetSubscriptions : IReturn<GetSubscriptionsResponse>
    {
        [DataMember]
        public virtual Guid NotificationSessionToken { get; set; }     
    }

    /// <summary>
    /// This response does not implement IZendaVoResponse, so code that handles that
    /// interface will not treat it as a standard response.
    /// </summary>
    [DataContract]
    public class GetSubscriptionsResponse
    {
        /// <summary>
        /// The subscription list starts empty rather than null.
        /// </summary>
        public GetSubscriptionsResponse()
        {
            Subscriptions = new List<SubscriptionPayload>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual List<SubscriptionPayload> Subscriptions { get; set; }  
    }
}
