/*
 * Wraps a single Enabled flag, which is false by default.
 */
using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    [ComVisible(false)]
    public class BoolFeature
    {
        public virtual bool Enabled { get; set; }
    }
}
