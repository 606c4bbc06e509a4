/*
 * DELETE request that names a service in the path and lists the setting names whose local values
 * are removed. The reply adds no fields to BaseResponse.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/services/{ServiceGuid}/settings/values", "DELETE")]
    public class DeleteServiceSettingsLocalValues : IReturn<DeleteServiceSettingsLocalValuesResponse>
    {
        /// <summary>
        /// Names starts as an empty list, so callers can append names without a null check.
        /// </summary>
        public DeleteServiceSettingsLocalValues()
        {
            this.Names = new List<string>();
        }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual List<string> Names { get; set;}
    }

    [DataContract]
    public class DeleteServiceSettingsLocalValuesResponse : BaseResponse
    {
 
    }
}
