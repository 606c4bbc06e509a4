/*
 * Wraps a nested Notification with an Enabled flag of its own, separate from the Notification's
 * Enabled.
 */
namespace ZendaVo.API.ServiceModel
{
    using System.Runtime.Serialization;

    [DataContract]
    public class NotificationAlert
    {
        [DataMember]
        public virtual bool Enabled { get; set; }

        [DataMember]
        public virtual Notification Notification { get; set; }
    }
}
