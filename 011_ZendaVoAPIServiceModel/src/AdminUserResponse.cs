/*
 * Returns a single AdminUser with its fields at top level, plus a ResponseStatus for errors.
 */
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class AdminUserResponse : AdminUser
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
