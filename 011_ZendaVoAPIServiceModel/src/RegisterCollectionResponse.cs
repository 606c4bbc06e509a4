using System;
using System.Linq;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Represents a response from a request to register a collection
	/// </summary>
	[DataContract]
	public class RegisterCollectionResponse : BaseResponse
	{
		/// <summary>
		/// Gets the collection's unique resource identifier that has been registered.
		/// </summary>
		/// <value>
		/// The collection unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid CollectionGuid { get; set; }
	}
}
