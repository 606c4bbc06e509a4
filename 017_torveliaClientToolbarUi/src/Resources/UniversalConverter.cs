/*
 * Keeps one static lookup dictionary per source type, so a value can be turned into a display
 * value once mappings for its type are registered. Initialize builds the
 * MessageStatusEnum-to-string table, mostly from localized resource strings, and hands it to
 * Register. TryConvert and ConvertToString read that table back. Conversions of message statuses
 * only succeed after Initialize has run.
 */
using torvelia.Client.ToolbarUi.Extensions;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torvelia.Client.ToolbarUi.Resources
{
    public static class UniversalConverter
    {
        #region static method(s)

        public static void Initialize()
        {
            Func<string, string> getString = (key) =>
            {
                return MelraRiaResources.Instance[key];
            };

            var messageStatusMappings = new List<Tuple<MessageStatusEnum, string>>();
            // Translate from enumerated status values to display strings
            messageStatusMappings.Add(MessageStatusEnum.ACTIVE, getString(MelraRiaResourceKey.Pellemex.ACTIVE));
            messageStatusMappings.Add(MessageStatusEnum.DRAFT, getString(MelraRiaResourceKey.Pellemex.DRAFT));
            // PreCreate and Uploading use fixed text instead of resource lookups.
            messageStatusMappings.Add(MessageStatusEnum.PRECREATE, "PreCreate");
            messageStatusMappings.Add(MessageStatusEnum.RECALLED, getString(MelraRiaResourceKey.Pellemex.RECALLED));
            messageStatusMappings.Add(MessageStatusEnum.UPLOADING, "Uploading");
            messageStatusMappings.Add(MessageStatusEnum.EXPIRED, getString(MelraRiaResourceKey.Pellemex.EXPIRED));
            Register(messageStatusMappings);
        }

        public static void Register<T, U>(List<Tuple<T, U>> conversions)
        {
            // Registering again for the same T replaces the earlier table, and ToDictionary throws
            // if a source value appears twice in the list.
            converters[typeof(T)] = conversions.ToDictionary((c) => c.Item1, (c) => c.Item2);
        }

        public static bool TryConvert<T, U>(T fromValue, out U toValue)
        {
            object stringToMesageStatusMappings = null;
            toValue = default(U);

            if (converters.TryGetValue(typeof(T), out stringToMesageStatusMappings))
            {
                // The cast assumes the table for T was registered with this same U. A table
                // registered with another target type makes the cast throw.
                var mappings = (Dictionary<T, U>)stringToMesageStatusMappings;
                return mappings.TryGetValue(fromValue, out toValue);
            }
            return false;
        }

        public static string ConvertToString<T>(T fromValue)
        {
            string toString = null;
            if (TryConvert<T, string>(fromValue, out toString))
            {
                return toString;
            }
            // Null means either no table exists for T or the table has no entry for the value.
            return null;
        }

        static Dictionary<Type, object> converters = new Dictionary<Type, object>();

        #endregion static method(s)
    }
}
