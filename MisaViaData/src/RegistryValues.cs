using System.Linq;

namespace MisaVia.Data
{
    /// <summary>
    /// The registry values from National Oem Applet.
    /// </summary>
    public class RegistryValues
    {
        /// <summary>
        /// Gets or sets a value indicating whether oem wake pref.
        /// </summary>
        /// <value> The oem wake pref. </value>
        public bool OEM_PeriodicWakePref
        {
            // Both flags stay false until assigned. A value that was never loaded therefore reads
            // as the wake mode being disabled.
            get
            {
                return this.oem_PeriodicWakePref;
            }
            set
            {
                this.oem_PeriodicWakePref = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether remote wake pref.
        /// </summary>
        /// <value> The remote wake pref. </value>
        public bool OEM_RemoteWakePref
        {
            // This flag is independent of the periodic flag, so both, either or neither may be
            // true.
            get
            {
                return this.oem_RemoteWakePref;
            }
            set
            {
                this.oem_RemoteWakePref = value;
            }
        }

        /// <summary>
        /// Private variable for gets or sets a value indicating if periodic wake is enabled or disabled 
        /// </summary>
        /// <value> The oem wake pref. </value>
        private bool oem_PeriodicWakePref;

        /// <summary>
        /// Private variable for gets or sets a value indicating if remote wake is enabled or disabled
        /// </summary>
        /// <value> The remote wake pref. </value>
        private bool oem_RemoteWakePref;
    }
}
