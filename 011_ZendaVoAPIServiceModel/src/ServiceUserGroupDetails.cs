/*
 * Extends ServiceUserGroup with Features and Metrics lists of ServiceUserGroupAttribute.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{

	[DataContract]
	public partial class ServiceUserGroupDetails : ServiceUserGroup
	{
		public ServiceUserGroupDetails ()
		{
			// The base constructor runs first and sets IPRange and TimeFrames, so all four lists
			// begin empty.
			this.Features = new List<ServiceUserGroupAttribute>();
			this.Metrics = new List<ServiceUserGroupAttribute>();
		}

		[DataMember]
		public virtual List<ServiceUserGroupAttribute> Features { get; set; }
		[DataMember]
		public virtual List<ServiceUserGroupAttribute> Metrics { get; set; }
	}
}
