/*
 * Converts a RegistrationState to a Visibility through its generic base, adding no members.
 */
using System.Windows;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace torvelia.Client.ToolbarUi
{
    public class RegistrationStateVisibilityConverter : UniversalSingleValueConverter<RegistrationState, Visibility>
    {
    }
}
