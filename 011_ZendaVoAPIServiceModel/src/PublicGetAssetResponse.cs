/*
 * Response to PublicGetAsset that combines the owning service's identifier, status, name and code
 * with the asset's own identifier, type, web-app link and a string-to-string Branding map.
 */
using ZendaVo.API.ServiceModel.Enumerations;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public class PublicGetAssetResponse : BaseResponse
	{
		public PublicGetAssetResponse()
		{
			// Branding starts empty, so a response with nothing added serializes an empty map
			// rather than null.
			Branding = new Dictionary<String, String>();
		}

		[DataMember]
		public virtual Guid ServiceGuid { get; set; }

		[DataMember]
		public virtual ServiceStatus ServiceStatus { get; set; }

		[DataMember]
		public virtual String ServiceName { get; set; }

		[DataMember]
		public virtual String ServiceCode { get; set; }


		[DataMember]
		public virtual Guid AssetGuid { get; set; }

		[DataMember]
		public virtual String AssetType { get; set; }

		[DataMember]
		public virtual String WebAppAssetLink { get; set; }

		[DataMember]
		public virtual Dictionary<String, String> Branding { get; set; }
	}
}
