/*
 * Json.NET contract resolver that serializes every member of a type even when it carries
 * DataContractAttribute, makes every property optional and leaves out null values.
 * CreateProperties turns opt-in member selection into opt-out for data-contract types that lack
 * JsonObjectAttribute, and CreateObjectContract forces opt-out on every object contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace MelraRia.ClientLib.Extensions
{
    internal class IgnoreDataContractContractResolver : DefaultContractResolver
    {
        static MemberSerialization RemoveDataContractAttributeMemberSerialization(Type type, MemberSerialization memberSerialization)
        {
            if (memberSerialization == MemberSerialization.OptIn)
            {
                // null underlying type from nullable types
                type = Nullable.GetUnderlyingType(type) ?? type;

                // The attribute is searched on the type and each of its base types, so a subclass
                // of a data-contract type is also switched to opt-out.
                var dataContractAttribute = type.BaseTypesAndSelf().Select(t => t.GetCustomAttribute<DataContractAttribute>()).FirstOrDefault(a => a != null);

                var jsonObjectAttribute = type.GetCustomAttribute<JsonObjectAttribute>();

                if (dataContractAttribute != null && jsonObjectAttribute == null)
                {
                    // disable MemberSerialization.OptIn and hence display all
                    memberSerialization = MemberSerialization.OptOut;
                }
            }

            return memberSerialization;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {

            var props = base.CreateProperties(type, RemoveDataContractAttributeMemberSerialization(type, memberSerialization));
            foreach (var p in props)
            {
                p.Required = Required.Default;
                p.NullValueHandling = NullValueHandling.Ignore;
            }
            return props;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
          var contract = base.CreateObjectContract(objectType);

          contract.ItemRequired = Required.AllowNull;
          contract.MemberSerialization = MemberSerialization.OptOut;

          foreach (var p in contract.Properties)
          {
            // Resetting each property to Required.Default overrides any required setting taken
            // from attributes, so an absent member does not fail deserialization.
            p.Required = Required.Default;
            p.NullValueHandling = NullValueHandling.Ignore;
          }

          return contract;
        }
    }
}
