// Stand-in for ServiceStack.Interfaces: RouteAttribute (a REST path template, e.g. "/users/{UserGuid}", and its verbs).
using System;
using System.Linq;

namespace ServiceStack
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(string path) : this(path, null) { }

        public RouteAttribute(string path, string verbs)
        {
            Path = path;
            Verbs = verbs;
        }

        public string Path { get; set; }

        private string verbs;

        /// <summary>Comma separated, upper case ("GET,POST"); null means any verb.</summary>
        public string Verbs
        {
            get => verbs;
            set => verbs = string.IsNullOrWhiteSpace(value) ? null
                : string.Join(",", value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim().ToUpperInvariant()));
        }
    }
}
