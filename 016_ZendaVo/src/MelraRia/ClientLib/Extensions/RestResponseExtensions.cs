using System;
using Newtonsoft.Json;
using RestSharp;
using ZendaVo.Common.Serialization;

namespace MelraRia.ClientLib.Extensions
{
    public static class RestResponseExtensions
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new IgnoreDataContractContractResolver(),
            MissingMemberHandling = MissingMemberHandling.Ignore,
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// The body read as T. An empty body, or one that is not JSON of that shape (a chunk of
        /// file bytes, an HTML error page), gives default(T).
        /// </summary>
        public static T GetData<T>(this IRestResponse response)
        {
            if (string.IsNullOrWhiteSpace(response?.Content))
                return default(T);

            try
            {
                return JsonConvert.DeserializeObject<T>(response.Content, settings);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Reads text written by the add-in with ZendaVo.Common.Serialization.Serializer.
        /// </summary>
        public static T Deserialize<T>(this string text)
        {
            return Serializer.Deserialize<T>(text);
        }
    }
}
