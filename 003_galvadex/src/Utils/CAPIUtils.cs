namespace galvadex.Utils
{
     // Contains helper functions specific to the API.  Keep this seperate from pure utils so that utils can be used
     // in applications that do not require an API reference (like the support package).
     public static class CAPIUtils
     {
         /// <summary>
         /// Two shared instances, one per indent setting, are created once and reused by all calls,
         /// so they are shared across threads.
         /// </summary>
         private static ZendaVo.Common.Serialization.Serializer indentedSerializer = new ZendaVo.Common.Serialization.Serializer(true) { Indent = true };
         private static ZendaVo.Common.Serialization.Serializer nonIndentedSerializer = new ZendaVo.Common.Serialization.Serializer(true) { Indent = false };

         /// <summary>
        /// Useful for passing configuration information from the managed app to the client.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string SerializeObject(object source)
        {
            // Defaults to compact output.
            return SerializeObject(source, false);
        }

        /// <summary>
        /// Useful for passing configuration information from the managed app to the client.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="bIndent">True to pretty print, false for compact output.</param>
        /// <returns></returns>
        public static string SerializeObject(object source, bool bIndent)
        {
            if (bIndent)
            {
                return indentedSerializer.ToString(source);
            }
            else
            {
                return nonIndentedSerializer.ToString(source);
            }
        }

        /// <summary>
        /// The deserialized object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sSource"></param>
        /// <returns></returns>
        public static T DeserializeObject<T>(string sSource)
        {
            // Uses the static Deserialize, so the indent setting plays no part in reading.
            return ZendaVo.Common.Serialization.Serializer.Deserialize<T>(sSource);
        }

     }
}
