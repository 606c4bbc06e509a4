/*
 * A WPF value converter that ignores the bound value and uses the converter parameter as a key
 * into MelraRiaResources, passing an empty argument array; it converts one way only.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using NLog;
using torvelia.Client.ToolbarUi.Resources;


namespace torvelia.Client.ToolbarUi
{
    public class ResourceStrings : IValueConverter
    {
        static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (null == parameter)
            {
                return string.Empty;
            }

            if (parameter is string)
            {
                return MelraRiaResources.Instance.GetString((string)parameter, new object[0]);
            }

            // A parameter that is not a string also yields an empty string rather than an error.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
