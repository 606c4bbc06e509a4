/*
 * Reply holding Setting objects, with the constructor starting Settings as an empty list rather
 * than null.
 */
namespace ZendaVo.API.ServiceModel
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetSettingsResponse : BaseResponse
    {
        public GetSettingsResponse()
        {
            Settings = new List<Setting>();
        }

        [DataMember]
        public virtual List<Setting> Settings { get; set; }
    }
}
