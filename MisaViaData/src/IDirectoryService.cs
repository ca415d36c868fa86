namespace MisaVia.Data
{
    /// <summary>
    /// Whole-file writes and deletes.
    /// </summary>
    public interface IDirectoryService
    {
        /// <summary>
        /// Creates or overwrites the file with content.
        /// </summary>
        void CreateAndSaveFile(string filePath, string content);

        bool DeleteFile(string filePath);
    }
}
