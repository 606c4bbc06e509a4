/*
 * Reads the named settings from every service in a collection given by CollectionGuid in the path;
 * the response carries the results as a ServiceSetting list that starts empty.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using System.Collections.Generic;

namespace ZendaVo.API.ServiceModel
{
    [Route("/collections/{CollectionGuid}/services/settings/", "GET")]
    [DataContract]
    [ApiResponse(Description = "The setting value is undefined or empty.",
                    StatusCode = 400)]
    public class GetServiceSettingsFromAllServices : IReturn<GetServiceSettingsFromAllServicesResponse>
    {
        public GetServiceSettingsFromAllServices()
        {
            this.Names = new List<String>();
        }

        [DataMember(Order = 1)]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember(Order = 2)]
        public virtual List<String> Names { get; set; }
    }

    [DataContract]
    public class GetServiceSettingsFromAllServicesResponse : BaseResponse
    {
        public GetServiceSettingsFromAllServicesResponse()
        {
            this.ServiceSettings = new List<ServiceSetting> ();
        }

        [DataMember(Order = 1)]
        public virtual List<ServiceSetting> ServiceSettings { get; set; }
    }
}
