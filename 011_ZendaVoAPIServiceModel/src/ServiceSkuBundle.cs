/*
 * Data contract that groups ServiceSku entries under a named bundle, with an optional link to a
 * SkuBundle through SkuBundleGuid.
 */
using System;
using System.Collections.Generic;
using ZendaVo.API.ServiceModel.Enumerations;
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{

	[DataContract]
	public partial class ServiceSkuBundle
	{
		public ServiceSkuBundle ()
		{
			// New bundles start with an empty list, so callers can add SKUs without a null check.
			this.ServiceSkus = new List<ServiceSku>();
		}

	    
		[DataMember]
		public virtual Guid ServiceSkuBundleGuid { get; set; }
		[DataMember]
		public virtual Nullable<Guid> SkuBundleGuid { get; set; }
		[DataMember]
		public virtual string Name { get; set; }
		[DataMember]
		public virtual List<ServiceSku> ServiceSkus { get; set; }
	}
}
