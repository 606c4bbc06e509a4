/*
 * Names a sort field and a direction as free strings; no value is checked here.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

 
namespace ZendaVo.Messaging.API.ServiceModel.Entities {
	[ComVisible(false)]
	public class TrackingSort {
		[DataMember]
		public virtual string Type { get; set; }

		[DataMember]
		public virtual string Direction { get; set; }

		public TrackingSort() {
		}
	}
}
