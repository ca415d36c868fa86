#region Using Directives

using System;
using System.IO;
#endregion

namespace MisaVia.Data
{
    public class DirectoryService : IDirectoryService
    {
        #region Methods

        /// <summary>
        /// Creates a file under a directory if it does not exist and writes the content to it.
        /// Otherwise overwrites the file with the content.
        /// </summary>
        /// <param name="filePath">Complete path of the file </param>
        /// <param name="content"> file content</param>
        public void CreateAndSaveFile(string filePath, string content)
        {
            try
            {
                // File.CreateText truncates an existing file, so old content never remains after a
                // shorter write.
                using (StreamWriter file = File.CreateText(filePath))
                {
                    try
                    {
                        file.Write(content);
                        file.Flush();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
            catch (IOException ex)
            {
                // Any IOException, including a file locked by another program, is rethrown with
                // this message and the original kept as the inner exception.
                throw new IOException("Can't write to file, you may have the file open", ex);
            }            
        }

        /// <summary>
        /// deletes a file 
        /// </summary>
        /// <param name="filePath">Complete path of the file </param>
        /// <returns>true on success</returns>
        public bool DeleteFile(string filePath)
        {
            try
            {
                // File.Delete does not throw when the file is absent. That lets the CSV writers
                // call it before the file exists.
                File.Delete(filePath);
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}
