using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using torvelia.Client.ToolbarUi.Resources;

namespace torvelia.Client.ToolbarUi.Extensions
{
    /// <summary>
    /// Extension methods the views and view models of this library call.
    /// </summary>
    public static class UiExtensions
    {
        /// <summary>
        /// Raises the event when it has handlers. Internal: the add-in has its own RaiseEvent and
        /// imports this namespace next to it.
        /// </summary>
        internal static void RaiseEvent<T>(this EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            handler?.Invoke(sender, e);
        }

        /// <summary>All descendants of type T in the visual tree, depth first.</summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) yield break;
            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match) yield return match;
                foreach (var grandChild in FindChildren<T>(child)) yield return grandChild;
            }
        }

        /// <summary>First letter upper case, the rest unchanged ("secure file" gives "Secure file").</summary>
        public static string Capitalize(this string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            return char.ToUpper(text[0], CultureInfo.CurrentCulture) + text.Substring(1);
        }

        /// <summary>The time for today's dates ("3:05 PM"), the date otherwise ("Mar 4, 2025").</summary>
        public static string ShortFormat(this DateTime date)
        {
            return date.Date == DateTime.Today
                ? date.ToString("t", CultureInfo.CurrentCulture)
                : date.ToString("MMM d, yyyy", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The short format followed by the time left, in the largest whole unit, for example
        /// "Mar 4, 2025 (in 3 days)". A time already passed gives the short format alone.
        /// </summary>
        public static string ShortFormatWithRemainder(this DateTime date)
        {
            var left = date - DateTime.Now;
            if (left <= TimeSpan.Zero) return date.ShortFormat();
            var res = MelraRiaResources.Instance;
            string unit;
            int count;
            if (left.TotalDays >= 1)
            {
                count = (int)left.TotalDays;
                unit = count == 1 ? MelraRiaResourceKey.Date.FUTURE.DAY : MelraRiaResourceKey.Date.FUTURE.DAYS;
            }
            else if (left.TotalHours >= 1)
            {
                count = (int)left.TotalHours;
                unit = count == 1 ? MelraRiaResourceKey.Date.FUTURE.HOUR : MelraRiaResourceKey.Date.FUTURE.HOURS;
            }
            else
            {
                count = Math.Max(1, (int)left.TotalMinutes);
                unit = count == 1 ? MelraRiaResourceKey.Date.FUTURE.MINUTE : MelraRiaResourceKey.Date.FUTURE.MINUTES;
            }

            return string.Format("{0} ({1} {2} {3})", date.ShortFormat(), res[MelraRiaResourceKey.Date.FUTURE.IN], count, res[unit]);
        }
    }
}
