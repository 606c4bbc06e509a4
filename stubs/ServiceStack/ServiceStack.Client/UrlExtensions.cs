// Stand-in for ServiceStack.Client: the URL builders ToUrl / ToGetUrl / ToPostUrl / ToPutUrl / ToDeleteUrl of a
// request DTO. They pick the DTO's [Route] that allows the verb and whose {Variables} all have values (the one
// with most variables, then the shortest), fill the template from the DTO's members and, for GET and DELETE,
// add the remaining members that have a non-default value as the query string. A DTO without routes goes to
// the predefined route "/json/reply/{TypeName}".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ServiceStack
{
    public static class UrlExtensions
    {
        public static string ToGetUrl(this object requestDto) => requestDto.ToUrl("GET", "json");

        public static string ToPostUrl(this object requestDto) => requestDto.ToUrl("POST", "json");

        public static string ToPutUrl(this object requestDto) => requestDto.ToUrl("PUT", "json");

        public static string ToDeleteUrl(this object requestDto) => requestDto.ToUrl("DELETE", "json");

        public static string ToUrl(this object requestDto, string httpMethod, string formatFallbackToPredefinedRoute = null)
        {
            if (requestDto == null)
                throw new ArgumentNullException(nameof(requestDto));
            httpMethod = httpMethod.ToUpperInvariant();
            var type = requestDto.GetType();
            var members = RouteTemplate.Members(type);
            var routes = type.GetCustomAttributes(typeof(RouteAttribute), true).Cast<RouteAttribute>().ToList();

            if (routes.Count == 0)
            {
                if (formatFallbackToPredefinedRoute == null)
                    throw new InvalidOperationException($"There are no rest routes mapped for '{type}' type.");
                return AppendQuery($"/{formatFallbackToPredefinedRoute}/reply/{type.Name}", requestDto, members, new HashSet<string>(), httpMethod);
            }

            var applied = new List<(RouteAttribute Route, string Path, int Variables, HashSet<string> Used)>();
            var errors = new List<string>();
            foreach (var route in routes)
            {
                if (!RouteTemplate.AllowsVerb(route, httpMethod))
                {
                    errors.Add($"{route.Path}: verb {httpMethod} not allowed");
                    continue;
                }
                var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var missing = new List<string>();
                var path = new StringBuilder();
                foreach (var segment in RouteTemplate.Segments(route.Path))
                {
                    path.Append('/');
                    if (!RouteTemplate.IsVariable(segment))
                    {
                        path.Append(segment);
                        continue;
                    }
                    var name = RouteTemplate.VariableName(segment);
                    var prop = RouteTemplate.Find(members, name);
                    var value = prop?.GetValue(requestDto, null);
                    if (value == null)
                    {
                        missing.Add(name);
                        continue;
                    }
                    used.Add(prop.Name);
                    var text = RouteTemplate.Format(value);
                    path.Append(RouteTemplate.IsWildcard(segment) ? string.Join("/", text.Split('/').Select(Uri.EscapeDataString)) : Uri.EscapeDataString(text));
                }
                if (missing.Count > 0)
                {
                    errors.Add($"{route.Path}: no value for {string.Join(", ", missing)}");
                    continue;
                }
                if (route.Path.EndsWith("/") && path.Length > 0)
                    path.Append('/');
                applied.Add((route, path.Length == 0 ? "/" : path.ToString(), used.Count, used));
            }

            if (applied.Count == 0)
                throw new InvalidOperationException($"None of the given rest routes matches '{type.Name}' request:\n" + string.Join("\n", errors));

            var most = applied.Max(a => a.Variables);
            var best = applied.Where(a => a.Variables == most).ToList();
            var shortest = best.Min(a => a.Route.Path.Length);
            best = best.Where(a => a.Route.Path.Length == shortest).ToList();
            if (best.Select(a => a.Path).Distinct().Count() > 1)
                throw new InvalidOperationException($"Ambiguous matching routes found for '{type.Name}' request: " + string.Join(", ", best.Select(a => a.Route.Path)));

            return AppendQuery(best[0].Path, requestDto, members, best[0].Used, httpMethod);
        }

        private static string AppendQuery(string path, object requestDto, Dictionary<string, System.Reflection.PropertyInfo> members, HashSet<string> used, string httpMethod)
        {
            if (httpMethod != "GET" && httpMethod != "DELETE" && httpMethod != "HEAD" && httpMethod != "OPTIONS")
                return path;
            var query = new List<string>();
            foreach (var member in members)
            {
                if (used.Contains(member.Value.Name))
                    continue;
                var value = member.Value.GetValue(requestDto, null);
                if (value == null || (member.Value.PropertyType.IsValueType && value.Equals(Activator.CreateInstance(member.Value.PropertyType))))
                    continue;
                query.Add(Uri.EscapeDataString(member.Key) + "=" + Uri.EscapeDataString(RouteTemplate.Format(value)));
            }
            return query.Count == 0 ? path : path + "?" + string.Join("&", query);
        }
    }
}
