/*
 * Holds a download address and a version as two strings behind plain get/set properties, with no
 * checks, so either may be null or empty.
 */
using System;
namespace MisaVia.Data
{
    public class SoftwareUpdateDetails
    {
        public string DownloadUrl
        {
            get
            {
                return downloadUrl;
            }
            set
            {
                this.downloadUrl = value;
            }
        }
        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                this.version = value;
            }
        }

        private string downloadUrl;
        private string version;
    }
}
