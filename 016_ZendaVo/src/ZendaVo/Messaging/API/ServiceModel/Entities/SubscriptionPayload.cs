/*
 * Pairs a subscription type name with its Guid; it has no logic of its own.
 */
using System;
 
namespace ZendaVo.Messaging.API.ServiceModel.Entities {
	public class SubscriptionPayload {
		public virtual string SubscriptionType { get; set; }

		public virtual Guid SubscriptionGuid { get; set; }

		public SubscriptionPayload() {
		}
	}
}
