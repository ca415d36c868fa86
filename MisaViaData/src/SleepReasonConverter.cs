using System;
using System.Windows.Data;
using MisaVia.Localization;

namespace MisaVia.Data
{
    public class SleepReasonConverter : IValueConverter
    {
        /// <summary>
        /// The value must be a boxed int sleep code; the agent's text comes back in double quotes.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string sleepReason = AgentConnectService.Instance.GetStringSleepReason((int)value);
            return String.Format(TranslationManager.Instance.CurrentLanguage, "\"{0}\"", sleepReason);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
