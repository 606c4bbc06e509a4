/*
 * Maps a certification level and an SSL flag to a three-tier label and a matching colored brush:
 * strong and green at level 10 or above with SSL, medium and dark khaki at level 3 or above,
 * otherwise weak and red.
 */
using System.Windows.Media;

namespace galvadex.Client.COMAddin.OL.ViewModels
{
    public static class TrustLevel
    {
        /// <summary>
        /// The level of a view built locally, without a certified portal behind it (not certified).
        /// </summary>
        public const int Local = 0;

        public static string GetText(int certLevel, bool isSsl)
        {
            string result = Properties.Toolbar.weak;
            // Level 12 without SSL fails this test and falls to medium, and level 2 with SSL
            // yields weak.
            if (certLevel >= 10 & isSsl)
            {
                result = Properties.Toolbar.strong;
            }
            else if (certLevel >= 3)
            {
                result = Properties.Toolbar.medium;
            }
            return result;
        }

        public static Brush GetBrush(int certLevel, bool isSsl)
        {
            System.Windows.Media.Color color = System.Windows.Media.Colors.Red;
            if (certLevel >= 10 && isSsl)
            {
                color = System.Windows.Media.Colors.Green;
            }
            else if (certLevel >= 3)
            {
                color = System.Windows.Media.Colors.DarkKhaki;
            }
            return new System.Windows.Media.SolidColorBrush(color);
        }

    }
}
