/*
 * Reply to AssignServiceSku, adding the ServiceSkuGuid to the inherited status.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class AssignServiceSkuResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid ServiceSkuGuid { get; set; }
    }
}
