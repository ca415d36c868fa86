/*
 * Queries WMI once, in the constructor, for Win32_OperatingSystem and keeps its boot time.
 * LastBootTime only returns that stored value and never queries WMI again.
 */
using System;
using System.Management;

namespace iSCTResource
{
    public class WmiServices : IWmiServices
    {
        ManagementScope scope;
        ObjectQuery query;

        ManagementObjectSearcher searcher;
        ManagementObjectCollection queryCollection;

        // Win32_OperatingSystem
        DateTime lastBootTime;

        public WmiServices()
        {
            this.GetWin32OperatingSystemAttributes();
        }

        private void GetWin32OperatingSystemAttributes()
        {
            scope = new ManagementScope(@"\\.\ROOT\cimv2");
            query = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
            searcher = new ManagementObjectSearcher(scope, query);
            queryCollection = searcher.Get();

            string lastBootUpTime = string.Empty;
            // If the query returns several instances, the last one's value is kept; with none, the
            // string stays empty.
            foreach (var queryObj in queryCollection)
            {
                lastBootUpTime = queryObj["LastBootUpTime"].ToString();
                queryObj.Dispose();
            }
            queryCollection.Dispose();
            searcher.Dispose();

            // A DMTF datetime has the form yyyyMMddHHmmss.ffffff+UUU; the part before the dot
            // keeps the 14 digits, and the UTC offset is dropped.
            string time = lastBootUpTime.Split('.')[0];
            // The digits are read as local time. If parsing fails, or the string is empty, out
            // leaves lastBootTime at DateTime.MinValue.
            DateTime.TryParseExact(time, @"yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.AssumeLocal, out this.lastBootTime);
        }

        public System.DateTime LastBootTime
        {
            get 
            { 
                return this.lastBootTime; 
            }
        }
    }
}
