/*
 * Reply to GetGatewayUserAuthKey: BaseResponse plus a single AuthKey string.
 */
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class GetGatewayUserAuthKeyResponse : BaseResponse
    {
        [DataMember]
        public virtual string AuthKey { get; set; }
    }
}
