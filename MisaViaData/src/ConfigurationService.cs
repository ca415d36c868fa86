using System;
using System.Linq;
using System.Xml.Linq;

namespace MisaVia.Data
{
    /// <summary>
    /// Configuration class to map and replace configuration from the App.config file.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// The file is parsed once. Later reads and writes work on this in-memory document. A file
        /// that is missing or not well-formed throws InvalidOperationException here.
        /// </summary>
        public ConfigurationService(string appConfigPath)
        {
            try
            {
                this.doc = XDocument.Load(appConfigPath);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Unable to load the configuration file " + appConfigPath, e);
            }
        }

        /// <summary>
        /// Single() requires exactly one &lt;add&gt; element with a matching key attribute. Zero or
        /// duplicate matches throw InvalidOperationException, and a missing value attribute throws
        /// NullReferenceException.
        /// </summary>
        public object GetValue(string key)
        {
            XElement x = (from el in this.doc.Descendants("add")
                          where (string) el.Attribute("key") == key
                          select el).Single();

            return x.Attribute("value").Value;
        }

        /// <summary>
        /// Uses the same exactly-one-match rule as GetValue. Only the loaded document is changed.
        /// </summary>
        public void SetValue(string key, string value)
        {
            XElement x = (from el in this.doc.Descendants("add")
                          where (string)el.Attribute("key") == key
                          select el).Single();

            x.Attribute("value").Value = value;
        }

        // Private attributes
        private XDocument doc;
    }
}
