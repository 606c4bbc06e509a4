// Stand-in for Fasterflect: attribute queries on types and members (Attribute<T>, Attributes, HasAttribute<T>),
// inherited attributes included, through plain reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fasterflect
{
    public static class AttributeExtensions
    {
        public static T Attribute<T>(this ICustomAttributeProvider provider) where T : Attribute =>
            provider.GetCustomAttributes(typeof(T), true).Cast<T>().FirstOrDefault();

        public static IList<T> Attributes<T>(this ICustomAttributeProvider provider) where T : Attribute =>
            provider.GetCustomAttributes(typeof(T), true).Cast<T>().ToList();

        /// <summary>The attributes of the given types, or all attributes when no type is given.</summary>
        public static IList<Attribute> Attributes(this ICustomAttributeProvider provider, params Type[] attributeTypes) =>
            provider.GetCustomAttributes(true).Cast<Attribute>()
                .Where(a => attributeTypes == null || attributeTypes.Length == 0 || attributeTypes.Any(t => t.IsInstanceOfType(a)))
                .ToList();

        public static bool HasAttribute<T>(this ICustomAttributeProvider provider) where T : Attribute =>
            provider.IsDefined(typeof(T), true);

        internal static bool HasAnyAttribute(this ICustomAttributeProvider provider, params Type[] attributeTypes) =>
            provider.Attributes(attributeTypes).Count > 0;
    }
}
