namespace MisaVia.Data
{
    /// <summary>
    /// Reads and changes the appSettings values of a configuration file. Its callers use
    /// ConfigurationService itself, so the interface declares nothing.
    /// </summary>
    public interface IConfigurationService
    {
    }
}
