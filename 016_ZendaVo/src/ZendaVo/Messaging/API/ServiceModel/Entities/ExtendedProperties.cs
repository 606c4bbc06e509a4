/*
 * A string-to-string dictionary with no added members, hidden from COM.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    [ComVisible(false)]
    public class ExtendedProperties : Dictionary<String, String>
    {
    }
}
