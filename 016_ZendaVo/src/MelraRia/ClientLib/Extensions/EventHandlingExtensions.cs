/*
 * Lets callers raise an EventHandler without their own null check; when there are no subscribers
 * the call does nothing.
 */
using System;
using System.Runtime.CompilerServices;

namespace MelraRia.ClientLib.Extensions
{
    internal static class EventHandlingExtensions
    {
        internal static void RaiseEvent<T>(this EventHandler<T> handler, Object sender, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
