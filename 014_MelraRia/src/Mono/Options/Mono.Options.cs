using System.Security.Permissions;
#if LINQ
#endif

namespace Mono.Options {
	public delegate void OptionAction<TKey, TValue> (TKey key, TValue value);

	public enum OptionValueType {
		None, 
		Optional, 
		Required,
	}
}
