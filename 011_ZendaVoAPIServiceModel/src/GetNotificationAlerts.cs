/*
 * Parameterless GET on /notifications and its reply, which pairs a ResponseStatus with a list of
 * NotificationAlert items. The reply's constructor creates that list, so a reply with no alerts
 * holds an empty list.
 */
using System.Runtime.Serialization;
using ServiceStack;
using System.Collections.Generic;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/notifications", "GET")]
    public class GetNotificationAlerts : IReturn<GetNotificationAlertsResponse>
    {
    }


    [DataContract]
    public class GetNotificationAlertsResponse
    {
        public GetNotificationAlertsResponse()
        {
            this.NotificationAlerts = new List<NotificationAlert>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual List<NotificationAlert> NotificationAlerts { get; set; }
    }
}
