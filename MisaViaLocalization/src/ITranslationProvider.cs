using System.Collections.Generic;
using System.Globalization;

namespace MisaVia.Localization
{
    /// <summary>
    /// Source of translated texts.
    /// </summary>
    public interface ITranslationProvider
    {
        /// <summary>
        /// The text of key in the current user interface language, or null for an unknown key.
        /// </summary>
        string Translate(string key);

        /// <summary>
        /// The languages there are texts for.
        /// </summary>
        IEnumerable<CultureInfo> Languages { get; }
    }
}
