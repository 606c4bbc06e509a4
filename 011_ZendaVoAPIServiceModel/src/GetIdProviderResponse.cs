/*
 * IdProvider data plus a ResponseStatus, the typed reply to GetIdProvider.
 */
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    public class GetIdProviderResponse : IdProvider
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
