/*
 * Customises Json.NET property contracts. For each property Json.NET builds through
 * CreateProperty, the resolver looks for SerializeIgnoreAttribute, which stops the property being
 * written, and SerializeReplaceWithAttribute, whose fixed value is written in place of the real
 * one. A getter registered by RegisterPropertyValueProvider for the same member then replaces that
 * value provider. Getters are stored by the member that MemberExpressionVisitor finds and are read
 * only when a property is built, so they must be registered before Json.NET builds and caches the
 * contract for the type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using ZendaVo.Common.Serialization.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Fasterflect;

namespace ZendaVo.Common.Serialization.Resolver
{
	public interface IEmail2Resolver
	{
		void RegisterPropertyValueProvider<T>(Expression<Func<T, object>> propertyLocator, Func<T, object> getFunc);
	}

	/// <summary>
	/// Galvadex specific JSON attributes
	/// </summary>
	public class Email2Resolver : DefaultContractResolver, IEmail2Resolver
	{
		private Dictionary<MemberInfo, Func<object, object>> valueProviders = new Dictionary<MemberInfo, Func<object, object>>();

		public void RegisterPropertyValueProvider<T>(Expression<Func<T, object>> propertyLocator, Func<T, object> getFunc)
		{
			var member = MemberExpressionVisitor.GetMemberInfo(propertyLocator);
			// A locator with no member access, such as o => o, leaves the visitor's Member null.
			if (member == null) throw new ArgumentException("Bad property locator. Should be like so o => o.Property");

			// Wraps the typed getter so it can be stored untyped; the cast throws if it receives
			// an object that is not a T. A second registration for the same member replaces the
			// first.
			valueProviders[member] = o => getFunc((T)o);
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);

			// should we ignore this property?
			var attributes = Attribute.GetCustomAttributes(member).Where(ca => ca is SerializeIgnoreAttribute || ca is SerializeReplaceWithAttribute);
			foreach (var attribute in attributes)
			{
				var ignoreAttribute = attribute as SerializeIgnoreAttribute;
				if (ignoreAttribute != null)
				{
					property.ShouldSerialize = (o =>
					{
						return false;
					});
				}
				else
				{
					var replaceWithAttribute = attribute as SerializeReplaceWithAttribute;
					if (replaceWithAttribute != null)
					{
						// Reads return the attribute's fixed value; writes still set the real
						// property by name through Fasterflect's SetPropertyValue.
						property.ValueProvider = new FilterValueProvider((o, val) =>
						{
							o.SetPropertyValue(member.Name, val);
						}, o =>
						{
							return replaceWithAttribute.GetReplacement();
						});
					}
				}
			}

			Func<object, object> getFunc = null;
			// Checked after the attributes, so a registered getter overrides a replacement value,
			// but an ignored property is still not written.
			if (valueProviders.TryGetValue(member, out getFunc))
			{
				property.ValueProvider = new FilterValueProvider((o, val) =>
				{
					o.SetPropertyValue(member.Name, val);
				}, getFunc);
			}

			return property;
		}

		#region "Helper Class(s)"
		private class MemberExpressionVisitor : ExpressionVisitor
		{
			public MemberInfo Member { get; private set; }

			public override Expression Visit(Expression node)
			{
				var me = node as MemberExpression;
				if (me != null)
				{
					// base.Visit descends into child nodes, so the last member visited wins: for o
					// => o.Address.City, the inner Address access overwrites City.
					Member = me.Member;
				}
				return base.Visit(node);
			}

			public static MemberInfo GetMemberInfo(Expression expression)
			{
				var visitor = new MemberExpressionVisitor();
				visitor.Visit(expression);
				if (visitor.Member != null)
					return visitor.Member;
				return null;
			}
		}
		#endregion
	}
}
