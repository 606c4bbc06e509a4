/*
 * Reply that is itself a list of ResellerCollection items, with no status field.
 */
using System.Collections.Generic;

namespace ZendaVo.API.ServiceModel
{
    public class CollectionsResponse : List<ResellerCollection>
    {
    }
}
