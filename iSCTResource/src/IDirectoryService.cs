using System;
using System.Linq;

namespace iSCTResource
{
    /// <summary>
    /// Whole-file text operations. Saving replaces the file, and reading returns the entire content
    /// at once.
    /// </summary>
    public interface IDirectoryService
    {
        /// <summary>
        /// Create a file in a path and save it
        /// Throw Exception of IOException if have file conflict
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <param name="content">Content to save</param>
        void CreateAndSaveFile(string filePath, string content);

        /// <summary>
        /// Delete a file at a path
        /// </summary>
        /// <param name="filePath">File Path</param>
        /// <returns>True when the file is deleted</returns>
        bool DeleteFile(string filePath);

        /// <summary>
        /// Get content from a file path
        /// </summary>
        /// <param name="filePath">File Path</param>
        /// <returns>Content of file</returns>
        string GetContentsFromFile(string filePath);
    }
}
