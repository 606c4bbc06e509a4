// Stand-in for ServiceMq's Message: one queued message, its payload kept as JSON text.
using System;
using Newtonsoft.Json;

namespace ServiceMq
{
    public class Message
    {
        public Guid Id { get; set; }

        public string From { get; set; }

        public string Destination { get; set; }

        public DateTime Sent { get; set; }

        public string MessageTypeName { get; set; }

        public string MessageString { get; set; }

        /// <summary>
        /// The payload read back as T.
        /// </summary>
        public T To<T>()
        {
            return JsonConvert.DeserializeObject<T>(MessageString);
        }
    }
}
