/*
 * Parameterless GET request on the signature route; its response type has no members, so the
 * serialized response carries no fields.
 */
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/users/signature", "GET")]
	[DataContract]
    public class DownloadUserSignature: IReturn<DownloadUserSignatureResponse>
    {
	}

	[DataContract]
	public class DownloadUserSignatureResponse
	{
	}
}
