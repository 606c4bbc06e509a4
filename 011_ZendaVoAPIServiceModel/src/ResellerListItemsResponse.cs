using System.Collections.Generic;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Server response for getting a list of resellers.
	/// </summary>
	public class ResellerListItemsResponse : List<ResellerListItem>
	{
	}
}
