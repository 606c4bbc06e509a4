/*
 * Request and response types for a GET that binds the ZipFileGuid path segment to a Guid; the
 * response type is empty and declares no serialized members.
 */
using System;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/attachments/zip/{ZipFileGuid}", "GET")]
	[DataContract]
    public class DownloadAttachmentZip: IReturn<DownloadAttachmentZipResponse>
    {
		[DataMember]
		public virtual Guid ZipFileGuid { get; set; }
}

	[DataContract]
	public class DownloadAttachmentZipResponse
	{
	}
}
