/*
 * POST request DTO for /public/signature that sends a MessageKey and returns
 * PublicDecodeSignatureResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	[Route("/public/signature", "POST")]
	[DataContract]
	public class PublicDecodeSignature : IReturn<PublicDecodeSignatureResponse>
	{
		[DataMember]
		public virtual String MessageKey { get; set; }
	}
}
