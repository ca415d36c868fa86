/*
 * Turns a count of seconds since the Unix epoch into local time, for one-way WPF binding;
 * converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace MisaVia.Core
{
    public class TimestampConverter : IValueConverter
    {
        DateTime lastBootTime;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed long. The epoch has an unspecified kind, which ToLocalTime
            // reads as UTC, so 86400 gives midnight UTC one day later, shifted to local time.
            return new DateTime(1970, 01, 01).AddSeconds((long)value).ToLocalTime();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
