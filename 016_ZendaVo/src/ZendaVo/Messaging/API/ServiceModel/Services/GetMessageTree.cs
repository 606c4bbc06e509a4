/*
 * GET request for the tree of messages around one message, with the Guid in the path and two
 * optional values: whether to show the original message, and a maximum depth.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/messages/{MessageGuid}/tree", "GET")]
	[DataContract]
	[ComVisible(false)]
    public class GetMessageTree : IReturn<GetMessageTreeResponse>
    {
		[DataMember]
		public virtual Guid MessageGuid { get; set; }
		[DataMember]
		public virtual bool? ShowOriginalMessage { get; set; }
		[DataMember]
		public virtual int? MaxDepth { get; set; }
}

	[DataContract]
	[ComVisible(false)]
	public class GetMessageTreeResponse : IZendaVoResponse
	{
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		/// <summary>
		/// The tree comes back as one MessageTreeItem root rather than as a flat list.
		/// </summary>
		[DataMember]
		public virtual MessageTreeItem MessageTree { get; set; }
	}
}
