/*
 * Reply listing IdProviderType entries with a ResponseStatus. The constructor starts the list
 * empty, so it is not null when nothing is added.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    public class GetIdProviderTypesResponse
    {
        public GetIdProviderTypesResponse()
        {
            this.IdProviderTypes = new List<IdProviderType>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual List<IdProviderType> IdProviderTypes { get; set; }
    }
}
