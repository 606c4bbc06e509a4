/*
 * Request for POST /notifications that registers a device for push alerts by device type, device
 * id, client app id and push token.
 */
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/notifications", "POST")]
    [DataContract]
    public class SubscribeForNotificationAlerts : IReturn<SubscribeForNotificationAlertsResponse>
    {
        [DataMember]
        public virtual string DeviceType { get; set; }

        [DataMember]
        public virtual string DeviceId { get; set; }

        [DataMember]
        public virtual string ClientAppId { get; set; }

        [DataMember]
        public virtual string PushToken { get; set; }
    }
}
