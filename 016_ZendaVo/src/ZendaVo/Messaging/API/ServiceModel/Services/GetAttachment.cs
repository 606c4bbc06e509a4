/*
 * GET request for one attachment's details, with AttachmentGuid bound from the path on both the
 * unversioned and v1 routes.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/attachments/{AttachmentGuid}/details", "GET")]
	[Route("/v1/attachments/{AttachmentGuid}/details", "GET")]
	[DataContract]
	[ComVisible(false)]
    public class GetAttachment : IReturn<GetAttachmentResponse>
    {
		[DataMember]
		public virtual Guid AttachmentGuid { get; set; }
}

	/// <summary>
	/// Inherits every member of Attachment and adds ResponseStatus, so attachment fields and the
	/// status travel in one object.
	/// </summary>
	[ComVisible(false)]
    public class GetAttachmentResponse : Attachment, IZendaVoResponse
	{
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
	}

}
