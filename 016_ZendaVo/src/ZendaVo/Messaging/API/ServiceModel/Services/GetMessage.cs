/*
 * GET request for a single message by Guid on both an unversioned and a v1 route, carrying a
 * CacheSettings attribute from MelraRia.ClientLib.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/messages/{MessageGuid}", "GET")]
	[Route("/v1/messages/{MessageGuid}", "GET")]
	[DataContract]
	[ComVisible(false)]
	[CacheSettings(ExpirationInDays = 10)]
    public class GetMessage : IReturn<GetMessageResponse>
    {
		[DataMember]
		public virtual Guid MessageGuid { get; set; }
		/// <summary>
		/// RetrieveBody is nullable, so leaving it out sends null rather than false.
		/// </summary>
		[DataMember]
		public virtual bool? RetrieveBody { get; set; }
	}

    /// <summary>
    /// Extends MessageSummary with a status and the Body text, so the summary fields and the body
    /// arrive together.
    /// </summary>
    [ComVisible(false)]
    public class GetMessageResponse : MessageSummary, IZendaVoResponse
	{
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual string Body { get; set; }
	}

}
