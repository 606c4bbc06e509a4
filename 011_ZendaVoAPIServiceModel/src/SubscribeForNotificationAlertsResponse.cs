/*
 * Reply to a subscription, carrying a SubscriberGuid alongside what BaseResponse supplies.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class SubscribeForNotificationAlertsResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid SubscriberGuid { get; set; }
    }
}
