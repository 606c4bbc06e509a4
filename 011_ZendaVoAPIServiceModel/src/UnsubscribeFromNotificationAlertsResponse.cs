/*
 * Empty reply; all its content comes from BaseResponse.
 */
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class UnsubscribeFromNotificationAlertsResponse : BaseResponse
    {
    }
}
