// Stand-in for Infralution.Localization.Wpf (not obtainable): the application's UI culture, applied to the
// current thread and announced to listeners when it changes.
using System;
using System.Globalization;
using System.Threading;

namespace Infralution.Localization.Wpf
{
    public static class CultureManager
    {
        private static CultureInfo uiCulture;

        public static event EventHandler UICultureChanged;

        /// <summary>
        /// Reads the current thread's UI culture until one is set. Setting it changes the UI culture of the
        /// current thread and raises UICultureChanged when the value differs.
        /// </summary>
        public static CultureInfo UICulture
        {
            get { return uiCulture ?? Thread.CurrentThread.CurrentUICulture; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                bool changed = !value.Equals(uiCulture);
                uiCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                if (changed) UICultureChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
