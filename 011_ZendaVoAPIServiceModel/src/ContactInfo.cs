/*
 * Name, email and phone number of a contact, each a free-text string.
 */
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class ContactInfo
    {
        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Email { get; set; }

        [DataMember]
        public virtual string PhoneNumber { get; set; }
    }
}
