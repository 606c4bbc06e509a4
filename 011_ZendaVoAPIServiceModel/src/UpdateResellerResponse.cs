/*
 * Reply to UpdateReseller; unlike its neighbours it has no DataContract attribute.
 */
namespace ZendaVo.API.ServiceModel
{
    public class UpdateResellerResponse : BaseResponse
    {
    }
}
