/*
 * Json.NET value provider that passes reads and writes to supplied functions; a null function
 * falls back to a default that ignores writes or returns null on reads. The resolver uses it to
 * return substitute values while still setting the property by name.
 */
using System;
using Newtonsoft.Json.Serialization;

namespace ZendaVo.Common.Serialization.Resolver
{
	public class FilterValueProvider : IValueProvider
	{
		private Action<object, object> setValueAction = (o, v) =>
		{
		};

		public Func<object, object> getValueFunc = (o) =>
		{
			return null;
		};

		public FilterValueProvider(Action<object, object> setFilterFunc, Func<object, object> getFilterFunc)
		{
			setValueAction = setFilterFunc ?? setValueAction;
			getValueFunc = getFilterFunc ?? getValueFunc;
		}

		public object GetValue(object target)
		{
			return getValueFunc.Invoke(target);
		}

		public void SetValue(object target, object value)
		{
			setValueAction.Invoke(target, value);
		}
	}
}
