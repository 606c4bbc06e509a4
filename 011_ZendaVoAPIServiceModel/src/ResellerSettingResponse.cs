using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Represents a response for a reseller's setting.
	/// </summary>
	[DataContract]
	public class ResellerSettingResponse : ResellerSetting
	{
		/// <summary>
		/// Lets a single setting response report errors alongside the setting fields.
		/// </summary>
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
	}
}
