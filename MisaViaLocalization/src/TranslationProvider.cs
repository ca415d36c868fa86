using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;

[assembly: NeutralResourcesLanguage("en-US")]

namespace MisaVia.Localization
{
    /// <summary>
    /// Texts from Strings.resx (English) and its satellite assemblies, one folder per culture
    /// beside the program.
    /// </summary>
    public class TranslationProvider : ITranslationProvider
    {
        private const string SatelliteFileName = "MisaVia.Localization.resources.dll";

        private readonly ResourceManager resourceManager =
            new ResourceManager("MisaVia.Localization.Strings", typeof(TranslationProvider).Assembly);

        public string Translate(string key)
        {
            return this.resourceManager.GetString(key);
        }

        /// <summary>
        /// English, then each culture whose folder holds a satellite assembly.
        /// </summary>
        public IEnumerable<CultureInfo> Languages
        {
            get
            {
                yield return CultureInfo.GetCultureInfo("en-US");
                foreach (string folder in Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory))
                {
                    if (File.Exists(Path.Combine(folder, SatelliteFileName)))
                    {
                        yield return CultureInfo.GetCultureInfo(Path.GetFileName(folder));
                    }
                }
            }
        }
    }
}
