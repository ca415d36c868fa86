using System.Linq;
using iSCT;

namespace MisaVia.Data
{
    /// <summary>
    /// The values from Discovery Zone WMI class for user intent to enter DiscoveryZone
    /// </summary>
    public class DiscoveryZone
    {
        /// <summary>
        /// All three values start unset: false or null until assigned.
        /// </summary>
        public bool IsDZMode { get; set; }

        public string DZCommandParam { get; set; }

        public string DZReturnUri { get; set; }
    }
}
