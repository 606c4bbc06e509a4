// Stand-in for ServiceStack's server side route matching (ServiceStack.Host.RestPath): the [Route]s of the request
// types of an assembly, finding the one that serves a verb and a path, and building the request DTO from the JSON
// body, the query string and the path variables (in that order, the later ones win). Used by a stand-in server.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace ServiceStack.Host
{
    public class RestPath
    {
        private readonly string[] segments;

        public RestPath(Type requestType, RouteAttribute route)
        {
            RequestType = requestType;
            Route = route;
            segments = RouteTemplate.Segments(route.Path);
        }

        public Type RequestType { get; }

        public RouteAttribute Route { get; }

        /// <summary>Every [Route] of the assembly's concrete request types.</summary>
        public static List<RestPath> FromAssembly(Assembly assembly) =>
            assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetCustomAttributes(typeof(RouteAttribute), true).Cast<RouteAttribute>().Select(r => new RestPath(t, r)))
                .ToList();

        /// <summary>The route that serves the verb and path: most literal segments first, then a route that names the verb over one for any verb.</summary>
        public static RestPath Find(IEnumerable<RestPath> paths, string httpMethod, string pathInfo) =>
            paths.Where(p => p.IsMatch(httpMethod, pathInfo))
                .OrderByDescending(p => p.segments.Count(s => !RouteTemplate.IsVariable(s)))
                .ThenBy(p => p.segments.Any(RouteTemplate.IsWildcard) ? 1 : 0)
                .ThenBy(p => p.Route.Verbs == null || p.Route.Verbs == "ANY" ? 1 : 0)
                .FirstOrDefault();

        public bool IsMatch(string httpMethod, string pathInfo)
        {
            if (!RouteTemplate.AllowsVerb(Route, httpMethod))
                return false;
            return Variables(pathInfo) != null;
        }

        /// <summary>The path variables by name, or null when the path does not fit the template.</summary>
        public Dictionary<string, string> Variables(string pathInfo)
        {
            var parts = RouteTemplate.Segments(pathInfo);
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (var i = 0; i < segments.Length; i++)
            {
                var segment = segments[i];
                if (RouteTemplate.IsWildcard(segment))
                {
                    values[RouteTemplate.VariableName(segment)] = string.Join("/", parts.Skip(i).Select(Uri.UnescapeDataString));
                    return values;
                }
                if (i >= parts.Length)
                    return null;
                if (RouteTemplate.IsVariable(segment))
                    values[RouteTemplate.VariableName(segment)] = Uri.UnescapeDataString(parts[i]);
                else if (!string.Equals(segment, parts[i], StringComparison.OrdinalIgnoreCase))
                    return null;
            }
            return parts.Length == segments.Length ? values : null;
        }

        public object CreateRequest(string pathInfo, NameValueCollection queryString, string jsonBody)
        {
            var request = string.IsNullOrWhiteSpace(jsonBody)
                ? Activator.CreateInstance(RequestType)
                : JsonConvert.DeserializeObject(jsonBody, RequestType, JsonServiceClient.SerializerSettings);
            var members = RouteTemplate.Members(RequestType);
            if (queryString != null)
                foreach (var key in queryString.AllKeys.Where(k => k != null))
                    Set(request, members, key, queryString[key]);
            foreach (var variable in Variables(pathInfo) ?? new Dictionary<string, string>())
                Set(request, members, variable.Key, variable.Value);
            return request;
        }

        private static void Set(object request, Dictionary<string, PropertyInfo> members, string name, string text)
        {
            var prop = RouteTemplate.Find(members, name);
            if (prop != null && prop.CanWrite)
                prop.SetValue(request, RouteTemplate.Parse(text, prop.PropertyType), null);
        }
    }
}
