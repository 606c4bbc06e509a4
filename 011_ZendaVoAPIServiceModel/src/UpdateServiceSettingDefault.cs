using System;
using System.Runtime.Serialization;

using ZendaVo.API.ServiceModel.Enumerations;

using ServiceStack;


namespace ZendaVo.API.ServiceModel
{
    [Route("/services/settings/defaults", "PUT")]
    [DataContract]
    public class UpdateServiceSettingDefault : IReturn<UpdateServiceSettingDefaultResponse>
    {
        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Value { get; set; }

        /// <summary>
        /// If nothing is specified, the default of the collection is updated. Else, if a reseller
        /// is specified, then the default for the reseller is updated, and so on, for services and
        /// site webmails.
        /// </summary>
        [DataMember]
        public virtual Guid? EntityGuid { get; set; }
    }
}
