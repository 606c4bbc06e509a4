/*
 * DELETE on /settings with no path parameters, so Names, AccessType and EntityGuid all come from
 * the query string or body. EntityGuid is nullable, so leaving it out gives null rather than
 * Guid.Empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/settings", "DELETE")]
    public class DeleteSettings : IReturn<DeleteSettingsResponse>
    {
        /// <summary>
        /// Names begins empty rather than null.
        /// </summary>
        public DeleteSettings()
        {
            this.Names = new List<string>();
        }

        [DataMember]
        public virtual List<string> Names { get; set; }

        [DataMember]
        public virtual string AccessType { get; set; }

        [DataMember]
        public virtual Guid? EntityGuid { get; set; }
    }

    [DataContract]
    public class DeleteSettingsResponse : BaseResponse
    {

    }
}
