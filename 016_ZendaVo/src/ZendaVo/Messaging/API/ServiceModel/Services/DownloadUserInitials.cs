/*
 * GET request with no parameters, paired through IReturn with an empty response type so typed
 * clients know what to deserialize.
 */
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/users/initials", "GET")]
	[DataContract]
    public class DownloadUserInitials: IReturn<DownloadUserInitialsResponse>
    {
	}

	[DataContract]
	public class DownloadUserInitialsResponse
	{
	}
}
