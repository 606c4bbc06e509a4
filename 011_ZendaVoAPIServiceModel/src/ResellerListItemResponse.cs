using System.Linq;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Represents the response from a get reseller request.
	/// </summary>
	public class ResellerListItemResponse : ResellerListItem
	{
		/// <summary>
		/// Added here so that a single reseller lookup can report errors alongside the item fields.
		/// </summary>
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
	}
}
