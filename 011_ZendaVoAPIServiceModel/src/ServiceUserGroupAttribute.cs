/*
 * Data contract for one named group attribute with an enabled flag, a string value and a string
 * MetricVariance. ServiceUserGroupDetails uses it for both its Features and its Metrics lists.
 */
using ZendaVo.API.ServiceModel.Enumerations;
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public partial class ServiceUserGroupAttribute
	{
	    
		[DataMember]
		public virtual string Name { get; set; }
		[DataMember]
		public virtual string Description { get; set; }
		[DataMember]
		public virtual bool Enabled { get; set; }
		[DataMember]
		public virtual string Value { get; set; }
		[DataMember]
		public virtual string MetricVariance { get; set; }
	}
}
