/*
 * Turns an integer error code into reason text from AgentConnectService, wrapped in double quotes
 * and formatted with TranslationManager's current language. The value must be a boxed int, or the
 * cast throws.
 */
using System;
using System.Windows.Data;
using MisaVia.Localization;

namespace MisaVia.Data
{
    public class ErrorReasonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string errorReason = AgentConnectService.Instance.GetStringErrorReason((int) value);
            errorReason = String.Format(TranslationManager.Instance.CurrentLanguage, "\"{0}\"", errorReason);
            return errorReason;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
