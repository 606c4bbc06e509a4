/*
 * Adds a ResponseStatus to Partner, so one object carries both the partner data and the error
 * status.
 */
namespace ZendaVo.API.ServiceModel
{
    using ServiceStack;
    using System.Runtime.Serialization;

    public class PartnerResponse : Partner
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
