/*
 * Turns an EventHistoryActivity value into display text for data binding. Each listed activity
 * maps to a translation key that is looked up through TranslationManager. ERROR and any unlisted
 * value give an empty string. The class is also a markup extension, so XAML can create it inline,
 * and it converts in one direction only.
 */
using System;
using System.Windows.Data;
using MisaVia.Core;
using MisaVia.Localization;
using System.Windows.Markup;

namespace MisaVia.Data
{
    public class ActivityToTranslationConverter : MarkupExtension, IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The direct cast throws for null or for a value of an unrelated type, before any case
            // is tried.
            EventHistoryActivity activity = (EventHistoryActivity)value;

            // Each call looks the key up again rather than caching text. A key need not echo its
            // case: EXCHANGE_UPDATED uses Activity_Exchange_Email and OTHER_UPDATED uses
            // Activity_Other_Email.
            switch (activity)
            {
                case EventHistoryActivity.MEDIA_UPDATED:
                    return TranslationManager.Instance.Translate("Activity_Media_Updated");
                case EventHistoryActivity.EXCHANGE_UPDATED:
                    return TranslationManager.Instance.Translate("Activity_Exchange_Email");
                case EventHistoryActivity.EMAIL_UPDATED:
                    return TranslationManager.Instance.Translate("Activity_Email_Updated");
                case EventHistoryActivity.OTHER_UPDATED:
                    return TranslationManager.Instance.Translate("Activity_Other_Email");
                case EventHistoryActivity.MEDIAEMAIL_UPDATED:
                    return TranslationManager.Instance.Translate("Activity_Media_Email");
                case EventHistoryActivity.NOACTION_TAKEN:
                    return TranslationManager.Instance.Translate("Activity_No_Updates");
                case EventHistoryActivity.ERROR:
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new ActivityToTranslationConverter();
        }

        #endregion
    }
}
