/*
 * Data contract for a SKU: guid, name, billing metric, optional quantity and unit price,
 * description and status text. ServiceSku repeats these billing fields and links back through
 * SkuGuid.
 */
using System;
using ZendaVo.API.ServiceModel.Enumerations;
using ServiceStack;
using System.Runtime.Serialization;


namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public partial class Sku
	{
	    
		[DataMember]
		public virtual Guid SkuGuid { get; set; }
		[DataMember]
		public virtual string Name { get; set; }
		[DataMember]
		public virtual string BillingMetric { get; set; }
		/// <summary>
		/// Quantity and UnitPrice are nullable, so either can be sent as null.
		/// </summary>
		[DataMember]
		public virtual Nullable<int> Quantity { get; set; }
		[DataMember]
		public virtual Nullable<decimal> UnitPrice { get; set; }
		[DataMember]
		public virtual string Description { get; set; }
		[DataMember]
		public virtual string Status { get; set; }
	}
}
