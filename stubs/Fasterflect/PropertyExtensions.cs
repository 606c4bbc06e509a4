// Stand-in for Fasterflect: property look-up and access by name (Property, Properties, PropertiesWith,
// SetPropertyValue, TrySetPropertyValue) through plain reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fasterflect
{
    public static class PropertyExtensions
    {
        public static PropertyInfo Property(this Type type, string name) =>
            type.Property(name, Flags.InstanceAnyVisibility);

        public static PropertyInfo Property(this Type type, string name, Flags bindingFlags) =>
            type.GetProperties((BindingFlags)bindingFlags).FirstOrDefault(p => p.Name == name);

        public static IList<PropertyInfo> Properties(this Type type, params string[] names) =>
            type.Properties(Flags.InstanceAnyVisibility, names);

        public static IList<PropertyInfo> Properties(this Type type, Flags bindingFlags, params string[] names) =>
            type.GetProperties((BindingFlags)bindingFlags)
                .Where(p => names == null || names.Length == 0 || names.Contains(p.Name))
                .ToList();

        /// <summary>The properties that carry at least one of the attribute types (any attribute when none is given).</summary>
        public static IList<PropertyInfo> PropertiesWith(this Type type, Flags bindingFlags, params Type[] attributeTypes) =>
            type.Properties(bindingFlags).Where(p => p.HasAnyAttribute(attributeTypes)).ToList();

        public static object SetPropertyValue(this object obj, string name, object value)
        {
            var property = obj.GetType().Property(name);
            if (property == null || !property.CanWrite)
                throw new MissingMemberException(obj.GetType().FullName, name);
            property.SetValue(obj, value, null);
            return obj;
        }

        /// <summary>False when the object has no writable property of that name.</summary>
        public static bool TrySetPropertyValue(this object obj, string name, object value)
        {
            try
            {
                obj.SetPropertyValue(name, value);
                return true;
            }
            catch (MissingMemberException)
            {
                return false;
            }
        }
    }
}
