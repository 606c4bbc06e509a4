using System;
using System.Reflection;

namespace galvadex.Client.COMAddin.OL
{
    /// <summary>
    /// Sets a bool property of T (static when target is null) to true and puts back its former
    /// value on Dispose; used as a scope in a using block.
    /// </summary>
    public class FlagResetter<T> : IDisposable
    {
        private readonly object target;
        private readonly PropertyInfo property;
        private readonly bool previous;
        private bool disposed;

        public FlagResetter(object target, string propertyName)
        {
            this.target = target;
            property = typeof(T).GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance))
                       ?? throw new ArgumentException($"{typeof(T).Name} has no property {propertyName}.", nameof(propertyName));
            previous = (bool)property.GetValue(target);
            property.SetValue(target, true);
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            property.SetValue(target, previous);
        }
    }
}
