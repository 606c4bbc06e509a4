/*
 * Empty response for the POST, PUT and DELETE ResellerCollectionAccess routes, carrying only
 * BaseResponse members.
 */
namespace ZendaVo.API.ServiceModel
{
	public class ResellerCollectionAccessResponse : BaseResponse
	{
	}
}
