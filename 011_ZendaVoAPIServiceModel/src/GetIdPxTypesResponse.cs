/*
 * Reply listing IdPxType entries with a ResponseStatus. IdPxTypes starts empty rather than null,
 * so callers can iterate it straight away.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    public class GetIdPxTypesResponse
    {
        public GetIdPxTypesResponse()
        {
            this.IdPxTypes = new List<IdPxType>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual List<IdPxType> IdPxTypes { get; set; }
    }
}
