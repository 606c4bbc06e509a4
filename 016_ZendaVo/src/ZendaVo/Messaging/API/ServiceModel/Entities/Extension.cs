using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// A named value attached to a message, attachment or user; only public ones are shown to
    /// recipients.
    /// </summary>
    [ComVisible(false)]
    public class Extension
    {
        public virtual bool IsPublic { get; set; }

        public virtual string Name { get; set; }

        public virtual string Value { get; set; }
    }
}
