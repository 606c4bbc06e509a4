/*
 * Exposes three brushes from the DefaultStyle.xaml dictionary through ResourceHelper.Load and
 * keeps each brush in a cache under its key after the first lookup.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace torvelia.Client.ToolbarUi.Resources
{
    // Provides direct access to colours defined in DefaultStyle.xaml
    public static class TorveliaColours
    {
        public static SolidColorBrush Recall { get { return Get("RecallBackgroundColour"); } }

        public static SolidColorBrush Expiry { get { return Get("ExpiryColour"); } }

        public static SolidColorBrush Fyeo { get { return Get("OptionFyeoColour"); } }

        static Dictionary<string, SolidColorBrush> brushes = new Dictionary<string, SolidColorBrush>();

        static SolidColorBrush Get(string name)
        {
            SolidColorBrush brush = null;
            if (!brushes.TryGetValue(name, out brush))
            {
                brush = ResourceHelper.Load<SolidColorBrush>(@"/Toolbar.Ui;component/DefaultStyle.xaml", name);
                // A null result for a missing key is also stored, so later calls return null
                // without trying the load again.
                brushes[name] = brush;
            }
            return brush;
        }
    }
}
