/*
 * Reply to UpdateServiceName with no fields beyond BaseResponse.
 */
using System.Runtime.Serialization;


namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class UpdateServiceNameResponse : BaseResponse
    {
    }
}
