using System;
using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// A user's label as named by CreateLabel/UpdateLabel and listed by GetLabels.
    /// </summary>
    [ComVisible(false)]
    public class Label
    {
        public virtual Guid LabelGuid { get; set; }

        public virtual string Name { get; set; }
    }
}
