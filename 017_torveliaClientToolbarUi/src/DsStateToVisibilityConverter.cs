/*
 * Exposes a WPF converter from PelleMexState to Visibility by deriving from the generic
 * single-value converter base, with no members of its own.
 */
using System.Windows;

namespace torvelia.Client.ToolbarUi
{
    public class DsStateToVisibilityConverter : galvadex.client.OL.OutlookToolbar.Wpf.UniversalSingleValueConverter<PelleMexState, Visibility>
    {
    }
}
