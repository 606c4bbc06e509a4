/*
 * Data contract for one SKU assigned to a service. It has optional links to a bundle and a SKU,
 * assignment and end dates, billing fields and an editable flag. Every property is a DataMember,
 * so all of them are serialized.
 */
using System;
using ZendaVo.API.ServiceModel.Enumerations;
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public partial class ServiceSku
	{
	    
		[DataMember]
		public virtual Guid ServiceSkuGuid { get; set; }
		[DataMember]
		public virtual Nullable<Guid> ServiceSkuBundleGuid { get; set; }
		[DataMember]
		public virtual Nullable<Guid> SkuGuid { get; set; }
		[DataMember]
		public virtual string Name { get; set; }
		[DataMember]
		public virtual DateTime AssignedDate { get; set; }
		/// <summary>
		/// Null when no end date has been set.
		/// </summary>
		[DataMember]
		public virtual Nullable<DateTime> EndedDate { get; set; }
		[DataMember]
		public virtual string BillingMetric { get; set; }
		[DataMember]
		public virtual Nullable<int> Quantity { get; set; }
		[DataMember]
		public virtual Nullable<decimal> UnitPrice { get; set; }
		[DataMember]
		public virtual string Description { get; set; }
		[DataMember]
		public virtual bool IsEditable { get; set; }
	}
}
