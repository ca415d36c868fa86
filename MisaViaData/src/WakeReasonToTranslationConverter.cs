/*
 * Maps an integer wake reason, read as ISCT_WAKEUP_REASON, to localized text for binding. Several
 * reasons share one key. Anything unlisted is shown with the translated Error text rather than
 * left blank. The class is also a XAML markup extension and converts in one direction only.
 */
using System;
using System.Windows.Data;
using iSCT;
using MisaVia.Localization;
using System.Windows.Markup;

namespace MisaVia.Data
{
    public class WakeReasonToTranslationConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int. Null throws before any case is matched.
            switch ((ISCT_WAKEUP_REASON)(int)value)
            {
                // NONE, PERIODIC and WAKE_DURATION_TIMER_EXPIRED all show Timer, so the display
                // cannot tell these reasons apart.
                case ISCT_WAKEUP_REASON.NONE:
                    return TranslationManager.Instance.Translate("Timer");
                
                case ISCT_WAKEUP_REASON.PERIODIC:
                    return TranslationManager.Instance.Translate("Timer");

                case ISCT_WAKEUP_REASON.NETWORK:
                    return TranslationManager.Instance.Translate("Network_Detected");

                // Both maintenance reasons share the single Maintenance text.
                case ISCT_WAKEUP_REASON.MAINTENANCE_RTC:
                    return TranslationManager.Instance.Translate("Maintenance");

                case ISCT_WAKEUP_REASON.MAINTENANCE_ONLY_BATTERY:
                    return TranslationManager.Instance.Translate("Maintenance");

                case ISCT_WAKEUP_REASON.REMOTE_WAKEUP_WOL:
                    return TranslationManager.Instance.Translate("Remote_Wake_on_LAN");

                case ISCT_WAKEUP_REASON.REMOTE_WAKEUP_WOWL:
                    return TranslationManager.Instance.Translate("Remote_Wake_on_WLAN");

                case ISCT_WAKEUP_REASON.WAKE_DURATION_TIMER_EXPIRED:
                    return TranslationManager.Instance.Translate("Timer");

                case ISCT_WAKEUP_REASON.OS:
                    return TranslationManager.Instance.Translate("OS_Initiated");

                case ISCT_WAKEUP_REASON.USER:
                    return TranslationManager.Instance.Translate("User_Initiated");

                // Unlike the activity and error converters, an unknown value here gives translated
                // Error text, not an empty string.
                default:
                    return TranslationManager.Instance.Translate("Error");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new WakeReasonToTranslationConverter();
        }

    }
}
