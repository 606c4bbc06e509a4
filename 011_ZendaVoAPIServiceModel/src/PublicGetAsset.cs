/*
 * GET request DTO that looks up an asset by the AssetCode route segment and returns
 * PublicGetAssetResponse.
 */
using ZendaVo.API.ServiceModel.Enumerations;
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	[Route("/public/assets/{AssetCode}", "GET")]
	[DataContract]
	public class PublicGetAsset : IReturn<PublicGetAssetResponse>
	{
		[DataMember]
		public virtual String AssetCode { get; set; }
	}
}
