/*
 * GET request for a message's qrcode route: MessageGuid binds from the path, while Format and
 * Layout are not in the route and so arrive as query or body values.
 */
using System;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/messages/{MessageGuid}/qrcode", "GET")]
	[DataContract]
    public class DownloadMessageQrCode : IReturn<DownloadMessageQrCodeResponse>
	{
		[DataMember]
		public virtual Guid MessageGuid { get; set; }
		[DataMember]
		public virtual string Format { get; set; }
		[DataMember]
		public virtual string Layout { get; set; }
	}

	[DataContract]
	public class DownloadMessageQrCodeResponse
	{
	}
}
