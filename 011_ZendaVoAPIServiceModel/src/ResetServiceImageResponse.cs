/*
 * Empty response for ResetServiceImage; only the BaseResponse members are returned.
 */
namespace ZendaVo.API.ServiceModel
{
	public class ResetServiceImageResponse : BaseResponse
	{
	}
}
