// Stand-in for Fasterflect: Map, copying the values of the source's fields, then of its properties (instance,
// any visibility), to the target's fields and properties of the same name.
using System.Linq;
using System.Reflection;

namespace Fasterflect
{
    public static class MapExtensions
    {
        public static void Map(this object source, object target, params string[] names)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var targetType = target.GetType();
            bool wanted(MemberInfo m) => names == null || names.Length == 0 || names.Contains(m.Name);

            foreach (var field in source.GetType().GetFields(flags).Where(wanted))
            {
                var to = targetType.GetField(field.Name, flags);
                if (to != null && to.FieldType.IsAssignableFrom(field.FieldType))
                    to.SetValue(target, field.GetValue(source));
            }
            foreach (var property in source.GetType().GetProperties(flags).Where(wanted))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                var to = targetType.GetProperty(property.Name, flags);
                if (to != null && to.CanWrite && to.GetIndexParameters().Length == 0 && to.PropertyType.IsAssignableFrom(property.PropertyType))
                    to.SetValue(target, property.GetValue(source, null), null);
            }
        }
    }
}
