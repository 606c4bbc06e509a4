/*
 * GET request for the upload progress of a set of attachments, answered with one progress list.
 * Neither route has a placeholder, so AttachmentGuids must come from the query string or body.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/attachments/progress", "GET")]
	[Route("/v1/attachments/progress", "GET")]
	[DataContract]
	[ComVisible(false)]
    public class GetAttachmentsUploadProgress : IReturn<GetAttachmentsUploadProgressResponse>
    {
		/// <summary>
		/// The list starts empty, so a request built without Guids carries an empty list rather
		/// than null.
		/// </summary>
		public GetAttachmentsUploadProgress()
		{
			AttachmentGuids = new List<Guid>();
		}

		[DataMember]
		public virtual List<Guid> AttachmentGuids { get; set; }
	}

    [ComVisible(false)]
    public class GetAttachmentsUploadProgressResponse : IZendaVoResponse
	{
		/// <summary>
		/// Likewise, the progress list starts empty so a fresh response never holds null here.
		/// </summary>
		public GetAttachmentsUploadProgressResponse()
		{
			AttachmentProgresses = new List<AttachmentProgress>();
		}

		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual List<AttachmentProgress> AttachmentProgresses { get; set; }
	}
}
