/*
 * Request for GET /settings/keys, where Names and AccessType bind from the query string because
 * the route has no placeholders.
 */
namespace ZendaVo.API.ServiceModel
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using ServiceStack;

    [DataContract]
    [Route("/settings/keys", "GET")]
    public class GetSettingKeys : IReturn<GetSettingKeysResponse>
    {
        /// <summary>
        /// Names starts empty rather than null, so a request built in code can add names straight
        /// away.
        /// </summary>
        public GetSettingKeys()
        {
            Names = new List<string>();
        }

        [DataMember]
        public virtual List<string> Names { get; set; }

        [DataMember]
        public virtual string AccessType { get; set; }
    }
}
