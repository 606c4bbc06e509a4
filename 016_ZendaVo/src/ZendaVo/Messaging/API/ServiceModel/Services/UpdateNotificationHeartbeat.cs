/*
 * Sends a heartbeat through PUT for a notification session, named by the same
 * NotificationSessionToken that Subscribe and Unsubscribe use.
 */
using ServiceStack;
using System.Runtime.Serialization;
using System;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/notifications/heartbeat", "PUT")]
    [DataContract]
    public class UpdateNotificationHeartbeat : IReturn<UpdateNotificationHeartbeatResponse>
    {
        [DataMember]
        public virtual Guid NotificationSessionToken { get; set; }
    }

    [DataContract]
    public class UpdateNotificationHeartbeatResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
