namespace MisaVia.Data
{
    /// <summary>
    /// Reads and changes the appSettings values of a configuration file.
    /// </summary>
    public interface IConfigurationService
    {
        object GetValue(string key);

        void SetValue(string key, string value);
    }
}
