/*
 * Parameterless GET on /notifications/definitions that returns Notification entries with a
 * ResponseStatus. Its literal path differs from /notifications, so it is a separate route, and the
 * reply starts its list empty.
 */
using System.Runtime.Serialization;
using ServiceStack;
using System.Collections.Generic;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/notifications/definitions", "GET")]
    public class GetNotifications : IReturn<GetNotificationsResponse>
    {

    }


    [DataContract]
    public class GetNotificationsResponse
    {
        public GetNotificationsResponse()
        {
            this.Notifications = new List<Notification>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual List<Notification> Notifications { get; set; }
    }
}
