/*
 * Contract for DELETE /v1/notifications. The route has no placeholder, so NotificationSessionToken
 * is bound from request data other than the path, and the response holds only a ResponseStatus.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/notifications", "DELETE")]
    [DataContract]
    public class RemoveNotificationSession : IReturn<RemoveNotificationSessionResponse>
    {
        [DataMember]
        public virtual Guid NotificationSessionToken { get; set; }
    }

    [DataContract]
    public class RemoveNotificationSessionResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
