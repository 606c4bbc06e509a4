// Stand-in for ServiceStack.Client: the route template helpers shared by the URL builders (UrlExtensions)
// and the server side matcher (Host.RestPath): "[Route]" paths such as "/users/{UserGuid}/aliases", their
// variables, the request members they bind to and the text form of values in paths and query strings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ServiceStack
{
    internal static class RouteTemplate
    {
        public static string[] Segments(string path) =>
            (path ?? "").Split('?')[0].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        public static bool IsVariable(string segment) => segment.StartsWith("{") && segment.EndsWith("}");

        public static string VariableName(string segment) => segment.Trim('{', '}').TrimEnd('*');

        public static bool IsWildcard(string segment) => IsVariable(segment) && segment.EndsWith("*}");

        public static bool AllowsVerb(RouteAttribute route, string verb) =>
            route.Verbs == null || route.Verbs == "ANY"
            || route.Verbs.Split(',').Any(v => v == "ANY" || string.Equals(v, verb, StringComparison.OrdinalIgnoreCase));

        /// <summary>Readable public instance properties of the request; for a [DataContract] type only its [DataMember]s.</summary>
        public static Dictionary<string, PropertyInfo> Members(Type type)
        {
            var isContract = type.GetCustomAttributes(typeof(DataContractAttribute), true).Any();
            var map = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.GetIndexParameters().Length > 0 || !p.CanRead)
                    continue;
                if (p.GetCustomAttributes(typeof(IgnoreDataMemberAttribute), true).Any())
                    continue;
                var dataMember = (DataMemberAttribute)p.GetCustomAttributes(typeof(DataMemberAttribute), true).FirstOrDefault();
                if (isContract && dataMember == null)
                    continue;
                var name = dataMember?.Name ?? p.Name;
                if (!map.ContainsKey(name))
                    map[name] = p;
            }
            return map;
        }

        public static PropertyInfo Find(Dictionary<string, PropertyInfo> members, string name)
        {
            if (members.TryGetValue(name, out var p))
                return p;
            return members.Values.FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The value's text in a URL (not yet escaped).</summary>
        public static string Format(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return s;
                case bool b: return b ? "true" : "false";
                case DateTime d: return d.ToString("o", CultureInfo.InvariantCulture);
                case DateTimeOffset d: return d.ToString("o", CultureInfo.InvariantCulture);
                case Enum e: return e.ToString();
                case Guid g: return g.ToString("D");
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                case IEnumerable list: return string.Join(",", list.Cast<object>().Select(Format));
                default: return JsonConvert.SerializeObject(value, JsonServiceClient.SerializerSettings);
            }
        }

        /// <summary>Turns URL text back into a value of the member's type.</summary>
        public static object Parse(string text, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (text == null)
                return null;
            if (target == typeof(string) || target == typeof(object))
                return text;
            if (text.Length == 0 && target != type)
                return null;
            if (target == typeof(Guid))
                return Guid.Parse(text);
            if (target.IsEnum)
                return Enum.Parse(target, text, true);
            if (target == typeof(bool))
                return bool.Parse(text);
            if (target == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (target == typeof(TimeSpan))
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            if (typeof(IConvertible).IsAssignableFrom(target))
                return Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
            var itemType = target.IsArray ? target.GetElementType()
                : target.IsGenericType && typeof(IEnumerable).IsAssignableFrom(target) ? target.GetGenericArguments()[0] : null;
            if (itemType != null && !text.TrimStart().StartsWith("["))
            {
                var items = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => Parse(t.Trim(), itemType)).ToList();
                text = JsonConvert.SerializeObject(items, JsonServiceClient.SerializerSettings);
            }
            return JsonConvert.DeserializeObject(text, target, JsonServiceClient.SerializerSettings);
        }
    }
}
