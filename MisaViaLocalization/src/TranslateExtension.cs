/*
 * A markup extension that resolves its key through TranslationManager once, when XAML loads the
 * element, and returns a plain string, so a missing key shows as !Key! and later language changes
 * don't update it.
 */
using System;
using System.Windows.Markup;

namespace MisaVia.Localization
{
    /// <summary>
    /// XAML caption from Strings.resx: {loc:Translate Key}.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class TranslateExtension : MarkupExtension
    {
        public TranslateExtension(string key)
        {
            this.Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return TranslationManager.Instance.Translate(this.Key);
        }
    }
}
