/*
 * DELETE /notifications request that cancels the push subscription identified by the
 * SubscriberGuid from a subscribe reply.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/notifications", "DELETE")]
    [DataContract]
    public class UnsubscribeFromNotificationAlerts : IReturn<UnsubscribeFromNotificationAlertsResponse>
    {
        [DataMember]
        public virtual Guid SubscriberGuid { get; set; }
    }
}
