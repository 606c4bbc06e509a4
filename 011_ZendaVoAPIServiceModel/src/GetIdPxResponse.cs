/*
 * IdPx data plus a ResponseStatus, the typed reply to GetIdPx.
 */
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    public class GetIdPxResponse : IdPx
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
