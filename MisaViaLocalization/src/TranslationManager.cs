using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace MisaVia.Localization
{
    /// <summary>
    /// Translates keys into the current language. The current language is the calling thread's
    /// user interface culture, so a worker thread sets it before it builds texts.
    /// </summary>
    public class TranslationManager
    {
        private static readonly TranslationManager instance = new TranslationManager();

        private TranslationManager()
        {
        }

        /// <summary>
        /// Raised when CurrentLanguage is set to another culture.
        /// </summary>
        public event EventHandler LanguageChanged;

        public static TranslationManager Instance
        {
            get { return instance; }
        }

        public CultureInfo CurrentLanguage
        {
            get
            {
                return Thread.CurrentThread.CurrentUICulture;
            }

            set
            {
                if (!value.Equals(Thread.CurrentThread.CurrentUICulture))
                {
                    Thread.CurrentThread.CurrentUICulture = value;
                    EventHandler handler = this.LanguageChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public IEnumerable<CultureInfo> Languages
        {
            get
            {
                return this.TranslationProvider != null ? this.TranslationProvider.Languages : Enumerable.Empty<CultureInfo>();
            }
        }

        public ITranslationProvider TranslationProvider { get; set; }

        /// <summary>
        /// The text of key; an unknown key, or no provider, gives the key between exclamation
        /// marks, so a missing text shows as !Key!.
        /// </summary>
        public string Translate(string key)
        {
            string text = this.TranslationProvider != null ? this.TranslationProvider.Translate(key) : null;
            return text ?? string.Format(CultureInfo.InvariantCulture, "!{0}!", key);
        }
    }
}
