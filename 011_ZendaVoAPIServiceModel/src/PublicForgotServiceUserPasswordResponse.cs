/*
 * Empty response for PublicForgotServiceUserPassword; only the BaseResponse members are returned.
 */
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public class PublicForgotServiceUserPasswordResponse : BaseResponse
	{
	}
}
