/*
 * Registers value conversions with AnythingConverter, all in the static constructor, so they run
 * once, the first time the class is touched. They map status enums, flags, counts and the
 * "e2asBlocked" marker string to WPF visibility, opacity, bool, string and font weight values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using galvadex.client.OL.OutlookToolbar.Wpf;
using torvelia.Client.ToolbarUi;
using NLog;

namespace galvadex.Client.COMAddin.OL.Panes.Views.WPF {
    public static class AnyConverterFunctions {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The body is empty, but any call runs the static constructor first, so calling this makes
        /// sure every conversion below is registered.
        /// </summary>
        public static void Initialize() { }

        static AnyConverterFunctions() {
            logger.Info("Loaded converter functions.");

            // Only Ok and NotRequired give true.
            AnythingConverter.AddConversion<FyeoStatus, bool>(status => status == FyeoStatus.Ok ||
                                                              status == FyeoStatus.NotRequired);
            // Only Hidden collapses; a value outside the listed cases throws.
            AnythingConverter.AddConversion<PelleMexState, Visibility>(state => {
                switch (state) {
                    case PelleMexState.Hidden:
                        return Visibility.Collapsed;
                    case PelleMexState.EditingMinimized:
                        return Visibility.Visible;
                    case PelleMexState.ReadingMinimized:
                        return Visibility.Visible;
                    case PelleMexState.EditingMaximized:
                        return Visibility.Visible;
                    case PelleMexState.ReadingMaximized:
                        return Visibility.Visible;
                    default:
                        throw new ArgumentException("Dunno this one.");
                }
            });
            // The source type comes from the lambda's parameter; only Required and BadPassword are
            // shown.
            AnythingConverter.AddConversion((FyeoStatus fs) => {
                switch (fs) {
                    case FyeoStatus.Required:
                    case FyeoStatus.BadPassword:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            });
            AnythingConverter.AddConversion<bool, Visibility>(b => b ? Visibility.Visible : Visibility.Collapsed);

            // The exact string "e2asBlocked" gives 0.5, and any other string gives 1.
            AnythingConverter.AddConversion<string, double?>(e2as => e2as != "e2asBlocked"
                ? new double?(1)
                : new double?(0.5));

            // The match is an exact, case-sensitive comparison, so "E2asBlocked" gives false.
            AnythingConverter.AddConversion<string, bool?>(e2as => e2as != "e2asBlocked" ? new bool?(false) : new bool?(true));
            AnythingConverter.AddConversion<string, bool>(e2as => {
                if (e2as == "e2asBlocked") {
                    return true;
                }
                return false;
            });
            // This undoes the string-to-bool conversion above: true gives "e2asBlocked".
            AnythingConverter.AddConversion<bool, string>(b => b? "e2asBlocked" : "e2asAllowed");
            

            // Zero and negative counts collapse.
            AnythingConverter.AddConversion<int, Visibility>(i => i > 0 ? Visibility.Visible : Visibility.Collapsed);

            AnythingConverter.AddConversion<long, double>(Convert.ToDouble);

            // A null value or any status other than "e2asBlocked" gives Hidden, which keeps its
            // layout space, not Collapsed.
            AnythingConverter.AddConversion<PenInformation, Visibility>(pi =>
                pi == null
                    ? Visibility.Hidden
                    : (pi != null && pi.Status == "e2asBlocked"
                        ? Visibility.Visible
                        : Visibility.Hidden));
            AnythingConverter.AddConversion<bool, FontWeight>(b => b ? FontWeights.Bold : FontWeights.Normal);
        }
    }

}
