/*
 * Wraps a deserialized API response with a flag saying whether it came from cache, plus the raw
 * response headers for lookup by name.
 */
using NLog;
using RestSharp;
using System.Collections.Generic;
using System.Linq;

namespace MelraRia.ClientLib
{
    public class ZendaVoClientResult<T>
    {
        IList<Parameter> headers;

        public T Response { get; private set;}
        public bool FromCache { get; private set; }
            
        public string GetHeader(string name)
        {
            // Header names match exactly and case-sensitively. The first match wins, and a missing
            // header or null value gives null.
            var header = headers.Where(h => h.Name == name).FirstOrDefault();
            return header?.Value?.ToString();
        }

        public ZendaVoClientResult(T response, bool fromCache, IList<Parameter> headers = null)
        {

            Response = response;
            FromCache = fromCache;
            this.headers = headers;
        }
    }
}
