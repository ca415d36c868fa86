/*
 * Checks the shared TranslationManager through a fresh TranslationProvider: key lookup, the
 * LanguageChanged event, and which cultures count as languages. A test that changes the language
 * sets it back to en-US when done.
 */
using System.Globalization;
using System.Linq;
using MisaVia.Localization;
using Xunit;

namespace MisaVia.Tests
{
    /// <summary>
    /// Translation of keys, language changes and the language check the start-up fallback makes.
    /// </summary>
    public class LocalizationTests
    {
        public LocalizationTests()
        {
            TranslationManager.Instance.TranslationProvider = new TranslationProvider();
        }

        [Fact]
        public void KnownKeysComeBackTranslatedAndUnknownKeysMarked()
        {
            TranslationManager.Instance.CurrentLanguage = CultureInfo.GetCultureInfo("en-US");

            // The placeholder is left in the text for the caller to fill.
            Assert.Equal("{0} minutes", TranslationManager.Instance.Translate("minutes"));
            // A missing key comes back wrapped in exclamation marks instead of throwing.
            Assert.Equal("!No_Such_Key!", TranslationManager.Instance.Translate("No_Such_Key"));
        }

        [Fact]
        public void SettingAnotherLanguageRaisesLanguageChangedOnce()
        {
            TranslationManager.Instance.CurrentLanguage = CultureInfo.GetCultureInfo("en-US");
            int raised = 0;
            System.EventHandler count = (s, e) => raised++;
            TranslationManager.Instance.LanguageChanged += count;

            TranslationManager.Instance.CurrentLanguage = CultureInfo.GetCultureInfo("fr-FR");
            // Setting the same culture a second time raises no event, so the count stays 1.
            TranslationManager.Instance.CurrentLanguage = CultureInfo.GetCultureInfo("fr-FR");
            TranslationManager.Instance.LanguageChanged -= count;

            Assert.Equal(1, raised);
            Assert.Equal("fr-FR", TranslationManager.Instance.CurrentLanguage.Name);
            TranslationManager.Instance.CurrentLanguage = CultureInfo.GetCultureInfo("en-US");
        }

        [Fact]
        public void OnlyCulturesWithTextsCountAsKnownLanguages()
        {
            var comparer = new CultureInfoComparer();

            // CreateSpecificCulture can return a different instance from the one the list holds,
            // so membership is checked through CultureInfoComparer.
            Assert.Contains(CultureInfo.CreateSpecificCulture("en-US"), TranslationManager.Instance.Languages, comparer);
            Assert.DoesNotContain(CultureInfo.CreateSpecificCulture("de-DE"), TranslationManager.Instance.Languages, comparer);
        }
    }
}
