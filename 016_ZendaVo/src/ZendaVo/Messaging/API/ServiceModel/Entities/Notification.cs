using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// A single on/off switch for notifications; false is also the default.
    /// </summary>
    [ComVisible(false)]
    public class Notification
    {
        //member variables
        /// <summary>
        /// Notification is enabled.
        /// </summary>
        public virtual bool Enabled { get; set; }
    }
}
