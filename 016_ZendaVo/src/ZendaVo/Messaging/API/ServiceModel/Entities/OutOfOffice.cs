using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Out-of-office setting. Message may be set while Enabled is false and is then not in effect.
    /// </summary>
    [ComVisible(false)]
    public class OutOfOffice
    {
        //member variables
        /// <summary>
        /// Out of office has been enabled.
        /// </summary>
        public virtual bool Enabled { get; set; }
        /// <summary>
        /// The current out of office message.
        /// </summary>
        public virtual string Message { get; set; }
    }
}
