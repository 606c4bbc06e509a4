/*
 * Reply for InviteServiceUser that adds no members to BaseResponse.
 */
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class InviteServiceUserResponse : BaseResponse
    {
    }
}
