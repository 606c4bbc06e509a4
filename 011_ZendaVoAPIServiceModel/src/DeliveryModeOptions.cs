/*
 * Serializable set of connection options: server, port, folder, credentials and an SSL flag. Port
 * and Ssl are nullable, so an unset value stays null and is kept apart from 0 or false.
 */
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class DeliveryModeOptions
    {
        [DataMember]
        public virtual string Server { get; set; }

        [DataMember]
        public virtual int? Port { get; set; }

        [DataMember]
        public virtual string Folder { get; set; }

        [DataMember]
        public virtual string User { get; set; }

        [DataMember]
        public virtual string Password { get; set; }

        [DataMember]
        public virtual bool? Ssl { get; set; }
    }
}
