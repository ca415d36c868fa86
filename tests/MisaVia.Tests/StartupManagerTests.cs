using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using MisaVia.Localization;
using Xunit;

namespace MisaVia.Tests
{
    /// <summary>
    /// The start-up fallback: a satellite lookup for a culture without texts switches the
    /// language to the installed user interface culture.
    /// </summary>
    public class StartupManagerTests
    {
        private static void ResolveSatellite(string culture)
        {
            // Built without its constructor, so the test domain keeps no AssemblyResolve hook.
            object manager = FormatterServices.GetUninitializedObject(typeof(MisaVia.StartupManager));
            MethodInfo handler = typeof(MisaVia.StartupManager).GetMethod("OnAssemblyResolve", BindingFlags.Instance | BindingFlags.NonPublic);
            string name = "MisaVia.Localization.resources, Version=1.0.0.0, Culture=" + culture + ", PublicKeyToken=null";
            handler.Invoke(manager, new object[] { null, new ResolveEventArgs(name) });
        }

        [Fact]
        public void AnUnknownCultureFallsBackToTheInstalledOneAndAKnownCultureStays()
        {
            TranslationManager.Instance.TranslationProvider = new TranslationProvider();
            CultureInfo french = CultureInfo.GetCultureInfo("fr-FR");

            TranslationManager.Instance.CurrentLanguage = french;
            ResolveSatellite("en-US");
            Assert.Equal(french, TranslationManager.Instance.CurrentLanguage);

            ResolveSatellite("de-DE");
            Assert.Equal(CultureInfo.InstalledUICulture, TranslationManager.Instance.CurrentLanguage);
            TranslationManager.Instance.CurrentLanguage = CultureInfo.GetCultureInfo("en-US");
        }
    }
}
