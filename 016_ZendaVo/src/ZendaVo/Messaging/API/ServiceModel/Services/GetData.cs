/*
 * GET request that exchanges a Guid token from the path for a string payload; the response returns
 * Data beside a ResponseStatus, and neither type is visible to COM.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/data/{Token}", "GET")]
	[DataContract]
	[ComVisible(false)]
    public class GetData : IReturn<GetDataResponse>
    {
		[DataMember]
		public virtual Guid Token { get; set; }
}

	[DataContract]
	[ComVisible(false)]
	public class GetDataResponse : IZendaVoResponse
	{
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual string Data { get; set; }
	}
}
