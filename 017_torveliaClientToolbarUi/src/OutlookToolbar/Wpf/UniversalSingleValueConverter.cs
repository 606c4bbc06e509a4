using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace galvadex.client.OL.OutlookToolbar.Wpf
{
    /// <summary>
    /// A binding converter from TIn to TOut through the conversion registered with
    /// AnythingConverter.AddConversion&lt;TIn, TOut&gt;; back through the TOut to TIn one. A value
    /// of another type, or a missing conversion, gives DependencyProperty.UnsetValue.
    /// </summary>
    public class UniversalSingleValueConverter<TIn, TOut> : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result;
            if ((value is TIn || value == null) && AnythingConverter.TryConvert(value, typeof(TIn), typeof(TOut), out result))
            {
                return result;
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result;
            if ((value is TOut || value == null) && AnythingConverter.TryConvert(value, typeof(TOut), typeof(TIn), out result))
            {
                return result;
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
