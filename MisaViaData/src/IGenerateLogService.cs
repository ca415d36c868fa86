namespace MisaVia.Data
{
    /// <summary>
    /// Exports the agent's cycles and errors as a zipped log.
    /// </summary>
    public interface IGenerateLogService
    {
        /// <summary>
        /// Asks the user for a folder and saves the log there under zipName.
        /// </summary>
        void ZipFilesToDirectoryWithDialog(string zipName);
    }
}
