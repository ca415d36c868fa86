/*
 * Writes, deletes and reads whole text files on disk. Writing goes through File.CreateText, which
 * writes UTF-8, and reading decodes as UTF-8, so a saved file reads back as the same text. Reading
 * checks read permission first, then loads every byte before decoding. IOExceptions from writing
 * and reading are rethrown with a message and the original kept as the inner exception.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security;
using System.Security.Permissions;

namespace iSCTResource
{
    // Create and and extract file from directory
    public class DirectoryServices : IDirectoryService
    {
        /// <summary>
        /// Create a file in a path and save it
        /// Throw Exception if have file conflict
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <param name="content">Content to save</param>
        public void CreateAndSaveFile(string filePath, string content)
        {
            // CreateText replaces an existing file. A file locked by another process gives an
            // IOException, which is rewrapped below.
            try
            {
                // Create a file to write to. 
                using (StreamWriter sw = File.CreateText(filePath))
                {
                    sw.Write(content);
                    sw.Flush();
                }
            }
            catch (IOException e)
            {
                throw new IOException("Can't write to file, you may have the file open", e);
            }
        }

        public bool DeleteFile(string filePath)
        {
            // File.Delete does not throw for a file that does not exist, so true is returned then
            // as well; other failures throw rather than return false.
            File.Delete(filePath);
            return true;
        }


        public string GetContentsFromFile(string filePath)
        {
            // A failed read-permission demand is rethrown as a SecurityException with the original
            // inside.
            var filePermission = new FileIOPermission(FileIOPermissionAccess.Read, filePath);
            try
            {
                filePermission.Demand();
            }
            catch (SecurityException exc)
            {
                throw new SecurityException("Unable to get access ", exc);
            }

            try
            {
                byte[] bytes;
                // FileShare.ReadWrite lets the file be opened while another process has it open
                // for writing.
                using (var file = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    long length = file.Length;
                    // A byte array is indexed by int, so larger files are refused before any
                    // allocation.
                    if (length > Int32.MaxValue)
                    {
                        throw new InvalidOperationException("Unable to allocate more than 0x7fffffffL bytes of memory to read the file");
                    }

                    int bytesToRead = (int)file.Length;
                    int index = 0;
                    bytes = new byte[bytesToRead];

                    while (bytesToRead > 0)
                    {
                        // Read may return fewer bytes than asked. For a 10-byte file, a read of 6
                        // then a read of 4 end the loop with index at 10.
                        int bytesRead = file.Read(bytes, index, bytesToRead);

                        if (bytesRead == 0)
                        {
                            // A zero-byte read before the count is reached means the file got
                            // shorter after its length was taken.
                            throw new InvalidOperationException("Reached the end of file before expected");
                        }
                        bytesToRead -= bytesRead;
                        index += bytesRead;
                    }
                }

                // UTF-8, as CreateAndSaveFile writes it.
                Encoding encoding = new UTF8Encoding();
                return encoding.GetString(bytes);
            }
            catch (IOException e)
            {
                // Any IOException, not only a missing file, gets this message. The
                // InvalidOperationExceptions above are not caught here.
                throw new IOException("File not fould at " + filePath, e);
            }
        }
    }
}
