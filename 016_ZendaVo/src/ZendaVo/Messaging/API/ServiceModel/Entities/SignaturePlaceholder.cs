/*
 * Plain data holder for a signature spot: its Page, X/Y position, Type and creation time.
 * SignedDate is null until it is set.
 */
using System;
using System.Runtime.Serialization;
 
namespace ZendaVo.Messaging.API.ServiceModel.Entities {
	public class SignaturePlaceholder {
		[DataMember]
		public virtual Guid? Guid { get; set; }

		[DataMember]
		public virtual DateTime CreatedDate { get; set; }

		/// <summary>
		/// Nullable, unlike CreatedDate, so an unsigned placeholder can carry no signed date.
		/// </summary>
		[DataMember]
		public virtual DateTime? SignedDate { get; set; }

		[DataMember]
		public virtual string Type { get; set; }

		[DataMember]
		public virtual int Page { get; set; }

		[DataMember]
		public virtual int XPosition { get; set; }

		[DataMember]
		public virtual int YPosition { get; set; }

		public SignaturePlaceholder() {
		}
	}
}
