/*
 * Data contract for one endpoint of a site. SiteGuid points back to the site and Guid identifies
 * the endpoint itself, along with its name, version, description, URL and creation time.
 */
using System;
using ZendaVo.API.ServiceModel.Enumerations;
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public partial class SiteEndpoint
	{
	    
		[DataMember]
		public virtual Guid SiteGuid { get; set; }
		[DataMember]
		public virtual Guid Guid { get; set; }
		[DataMember]
		public virtual string Name { get; set; }
		[DataMember]
		public virtual string SiteVersion { get; set; }
		[DataMember]
		public virtual string Description { get; set; }
		[DataMember]
		public virtual string Url { get; set; }
		[DataMember]
		public virtual DateTime CreatedOn { get; set; }
	}
}
