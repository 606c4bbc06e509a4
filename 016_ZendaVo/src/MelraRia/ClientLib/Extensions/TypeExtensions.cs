/*
 * Walks a type's inheritance chain lazily, yielding the type itself first and then each base type
 * up to object; a null type yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace MelraRia.ClientLib.Extensions
{
    public static class TypeExtensions
    {
        public static IEnumerable<Type> BaseTypesAndSelf(this Type type)
        {
            while (type != null)
            {
                yield return type;

                type = type.BaseType;
            }
        }
    }
}
