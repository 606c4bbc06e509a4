/*
 * Data contract for a SKU bundle tied to a partner by PartnerGuid, with a name and free-text
 * status; ServiceSkuBundle refers to it through SkuBundleGuid.
 */
using System;
using ZendaVo.API.ServiceModel.Enumerations;
using ServiceStack;
using System.Runtime.Serialization;


namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public partial class SkuBundle
	{
	    
		[DataMember]
		public virtual Guid Guid { get; set; }
		[DataMember]
		public virtual Guid PartnerGuid { get; set; }
		[DataMember]
		public virtual string Name { get; set; }
		[DataMember]
		public virtual string Status { get; set; }
	}
}
