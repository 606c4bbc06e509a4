using System;
using System.Collections.Concurrent;

namespace galvadex.client.OL.OutlookToolbar.Wpf
{
    /// <summary>
    /// A table of conversions by (source type, target type), filled through AddConversion.
    /// </summary>
    public class AnythingConverter
    {
        private static readonly ConcurrentDictionary<Tuple<Type, Type>, Func<object, object>> conversions =
            new ConcurrentDictionary<Tuple<Type, Type>, Func<object, object>>();

        /// <summary>A later registration for the same pair replaces the earlier one.</summary>
        public static void AddConversion<T, U>(Func<T, U> conversion)
        {
            conversions[Tuple.Create(typeof(T), typeof(U))] = value => conversion((T)value);
        }

        /// <summary>
        /// Looks for a conversion from the value's type (then its base types and interfaces) to
        /// the target type. A null value uses the conversion registered for the declared source type.
        /// </summary>
        public static bool TryConvert(object value, Type sourceType, Type targetType, out object result)
        {
            Func<object, object> conversion;
            var targets = new[] { targetType, Nullable.GetUnderlyingType(targetType) };
            foreach (var target in targets)
            {
                if (target == null) continue;
                for (var type = value?.GetType() ?? sourceType; type != null; type = type.BaseType)
                {
                    if (conversions.TryGetValue(Tuple.Create(type, target), out conversion))
                    {
                        result = conversion(value);
                        return true;
                    }
                }

                if (value != null)
                {
                    foreach (var iface in value.GetType().GetInterfaces())
                    {
                        if (conversions.TryGetValue(Tuple.Create(iface, target), out conversion))
                        {
                            result = conversion(value);
                            return true;
                        }
                    }
                }
            }

            result = null;
            return false;
        }
    }
}
