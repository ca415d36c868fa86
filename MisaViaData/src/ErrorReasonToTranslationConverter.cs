/*
 * Maps an integer error code, read as ISCT_ERROR_CODE, to localized message text for data binding.
 * Each handled code names a translation key that is looked up through TranslationManager. The
 * reserved entries and any code without a case give an empty string, so a binding shows nothing
 * for them. The class is also a XAML markup extension and converts in one direction only.
 */
using System;
using System.Windows.Data;
using MisaVia.Localization;
using System.Windows.Markup;

namespace MisaVia.Data
{
    public class ErrorReasonToTranslationConverter : MarkupExtension, IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int. Null throws before any case is tried.
            ISCT_ERROR_CODE errorCode = (ISCT_ERROR_CODE)(int)value;

            // The cases are grouped by key prefix: ND_, then PW_, then RW_. A new code needs its
            // own case here, because unlisted codes fall to the empty default.
            switch (errorCode)
            {
                case ISCT_ERROR_CODE.ISCT_ERROR_ENABLING_ND_FAILED:
                    return TranslationManager.Instance.Translate("ND_ERROR_ENABLING_ND_FAILED");

                case ISCT_ERROR_CODE.ISCT_ERROR_INIT_NOT_FINISHED_INTIME:
                    return TranslationManager.Instance.Translate("ND_ERROR_INIT_NOT_FINISHED_INTIME");

                case ISCT_ERROR_CODE.ISCT_ERROR_INIT_FAILED:
                    return TranslationManager.Instance.Translate("ND_ERROR_INTIALIZATION_FAILED");

                // The reserved entries return empty text, the same as the default branch.
                case ISCT_ERROR_CODE.ISCT_ERROR_LAST_RESERVED_ND:
                    return string.Empty;

                case ISCT_ERROR_CODE.ISCT_ERROR_NOT_CAPABLE:
                    return TranslationManager.Instance.Translate("ND_ERROR_NOT_CAPABLE");

                // Key names need not echo the code: NOT_SUPPORTED uses
                // ND_ERROR_WLAN_API_DLL_MISSING. Renaming a key means changing this line, not the
                // enum.
                case ISCT_ERROR_CODE.ISCT_ERROR_NOT_SUPPORTED:
                    return TranslationManager.Instance.Translate("ND_ERROR_WLAN_API_DLL_MISSING");

                case ISCT_ERROR_CODE.ISCT_ERROR_BAD_HANDLES_IN_MAIN_SM:
                    return TranslationManager.Instance.Translate("PW_ERROR_BAD_HANDLES_IN_MAIN_SM");

                case ISCT_ERROR_CODE.ISCT_ERROR_BATTERY_LOW:
                    return TranslationManager.Instance.Translate("PW_ERROR_BATTERY_LOW");

                case ISCT_ERROR_CODE.ISCT_ERROR_CREATE_IP_TIMER:
                    return TranslationManager.Instance.Translate("PW_ERROR_CREATE_IP_TIMER");

                case ISCT_ERROR_CODE.ISCT_ERROR_CREATE_SLEEP_DURATION_TIMER:
                    return TranslationManager.Instance.Translate("PW_ERROR_CREATE_SLEEP_DURATION_TIMER");

                case ISCT_ERROR_CODE.ISCT_ERROR_CREATE_WAKE_DURATION_TIMER:
                    return TranslationManager.Instance.Translate("PW_ERROR_CREATE_WAKE_DURATION_TIMER");

                case ISCT_ERROR_CODE.ISCT_ERROR_FAILED_CREATE_EVENT:
                    return TranslationManager.Instance.Translate("PW_ERROR_FAILED_CREATE_EVENT");

                // This key also differs from its code's name: PWG_MODULES_INSTALL_ERROR uses
                // PW_ERROR_ISCT_ACPI_DRIVER_MISSING.
                case ISCT_ERROR_CODE.ISCT_ERROR_PWG_MODULES_INSTALL_ERROR:
                    return TranslationManager.Instance.Translate("PW_ERROR_ISCT_ACPI_DRIVER_MISSING");

                case ISCT_ERROR_CODE.ISCT_ERROR_LAST_RESERVED_PWG:
                    return string.Empty;

                case ISCT_ERROR_CODE.ISCT_ERROR_MODULES_MISSING:
                    return TranslationManager.Instance.Translate("PW_ERROR_MISSING_MODULES");

                case ISCT_ERROR_CODE.ISCT_ERROR_NO_NETWORK_CONNECTION:
                    return TranslationManager.Instance.Translate("PW_ERROR_NO_NETWORK_CONNECTION");

                case ISCT_ERROR_CODE.ISCT_ERROR_NWH_DLL_WRONG_VERSION:
                    return TranslationManager.Instance.Translate("PW_ERROR_NWH_DLL_IS_WRONG");

                case ISCT_ERROR_CODE.ISCT_ERROR_DLL_MISSING:
                    return TranslationManager.Instance.Translate("PW_ERROR_NWH_DLL_MISSING");

                case ISCT_ERROR_CODE.ISCT_ERROR_OUTLOOK_CONNECTION_FAILED:
                    return TranslationManager.Instance.Translate("PW_ERROR_OUTLOOK_CONNECTION_FAILED");

                case ISCT_ERROR_CODE.ISCT_ERROR_OUTLOOK_NOT_RUNNING:
                    return TranslationManager.Instance.Translate("PW_ERROR_OUTLOOK_NOT_RUNNING");

                case ISCT_ERROR_CODE.ISCT_ERROR_OUTLOOK_NOT_SUPPORTED:
                    return TranslationManager.Instance.Translate("PW_ERROR_OUTLOOK_NOT_SUPPORTED");

                case ISCT_ERROR_CODE.ISCT_ERROR_OUTLOOK_SYNC_ERROR:
                    return TranslationManager.Instance.Translate("PW_ERROR_OUTLOOK_SYNC_ERROR");

                case ISCT_ERROR_CODE.ISCT_ERROR_OVER_TEMPERATURE:
                    return TranslationManager.Instance.Translate("PW_ERROR_OVER_TEMPERATURE_DETECTED");

                case ISCT_ERROR_CODE.ISCT_ERROR_FIRST_RESERVED_PWG:
                    return string.Empty;

                case ISCT_ERROR_CODE.ISCT_ERROR_UNABLE_TO_ASYNC_INIT:
                    return TranslationManager.Instance.Translate("PW_ERROR_UNABLE_TO_CREATE_ASYNC_INIT_THREAD");

                case ISCT_ERROR_CODE.ISCT_ERROR_UNABLE_TO_SUSPEND:
                    return TranslationManager.Instance.Translate("PW_ERROR_UNABLE_TO_SUSPEND");

                case ISCT_ERROR_CODE.ISCT_ERROR_UNRECOGNIZED_EVENT_IN_MAIN_SM:
                    return TranslationManager.Instance.Translate("PW_ERROR_UNRECOGNIZED_EVENT_IN_MAIN_SM");

                // VPN_FAILED uses the session-expired key rather than a general failure key.
                case ISCT_ERROR_CODE.ISCT_ERROR_VPN_FAILED:
                    return TranslationManager.Instance.Translate("PW_ERROR_VPN_SESSION_EXPIRED");

                case ISCT_ERROR_CODE.ISCT_ERROR_CERTIFICATE_FAILED:
                    return TranslationManager.Instance.Translate("RW_ERROR_CERTIFICATE_FAILED");

                case ISCT_ERROR_CODE.ISCT_ERROR_DRIVER_UPGRADE_REQUIRED:
                    return TranslationManager.Instance.Translate("RW_ERROR_DRIVER_UPGRADE_REQUIRED");

                case ISCT_ERROR_CODE.ISCT_ERROR_RW_INIT:
                    return TranslationManager.Instance.Translate("RW_ERROR_INITIALIZATION");

                case ISCT_ERROR_CODE.ISCT_ERROR_LAST_RESERVED_RW:
                    return string.Empty;

                case ISCT_ERROR_CODE.ISCT_ERROR_RW_UPGRADE_REQUIRED:
                    return TranslationManager.Instance.Translate("RW_ERROR_UPGRADE_REQUIRED");

                // Any code not listed above, including codes added later, gives empty text instead
                // of throwing.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// This throws on every call, so only one-way bindings can use the converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each markup use gets a fresh instance. The converter has no fields, so a shared instance
        /// would behave the same.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new ErrorReasonToTranslationConverter();
        }

        #endregion
    }
}
