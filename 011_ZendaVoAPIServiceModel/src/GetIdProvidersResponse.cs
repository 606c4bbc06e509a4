/*
 * Reply listing IdProviderSummary entries alongside a ResponseStatus. IdProviders starts as an
 * empty list, so an empty result is not null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    public class GetIdProvidersResponse
    {
        public GetIdProvidersResponse()
        {
            this.IdProviders = new List<IdProviderSummary>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual List<IdProviderSummary> IdProviders { get; set; }
    }
}
