using System;
using System.Linq;

namespace MisaVia.Data
{
    /// <summary>
    /// class that contains OEM settings that will be read from the registry
    /// using the Nationaloemapplet (Version 2.2.3 onwards)
    /// </summary>
    public class OEMDefaultSettings
    {
        /// <summary>
        /// Gets or sets isct fearure availability.
        /// </summary>
        /// <value> The isct feature. </value>
        public MisaVia.Core.ISCTFeatureAvailability ISCTFeature
        {
            get
            {
                return isctFeature;
            }

            set
            {
                isctFeature = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether can show update menu item.
        /// </summary>
        /// <value> The can show update menu item. </value>
        public bool CanShowUpdateMenuItem
        {
            get
            {
                return (this.canShowUpdateMenuItem);
            }

            set
            {
                this.canShowUpdateMenuItem = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether has both features.
        /// </summary>
        /// <value> The has both features. </value>
        public bool HasBothFeatures
        {
            get
            {
                // True only when both Periodic and Remote are set; either flag alone gives false.
                return this.isctFeature.HasFlag(Core.ISCTFeatureAvailability.Periodic) && this.isctFeature.HasFlag(Core.ISCTFeatureAvailability.Remote);
            }
        }

        /// <summary>
        /// resolves the availability of Activate and Periodic Intervals fields based on the ISCT FEatures available
        /// Disable Fields if Feature is not Available
        /// Takes into account 'Dynamic Fields' feature requirement.
        /// Returns a <see cref = "bool"/> result containing PeriodicFeature Availability Status.
        /// </summary>
        /// <returns> The resolve periodic wake feature availability. </returns>
        public bool ResolvePeriodicWakeFeatureAvailability()
        {
            // Based on Feature Availability Enable/Disable Fields
            if (this.isctFeature.HasFlag(Core.ISCTFeatureAvailability.Periodic) && this.isctFeature.HasFlag(Core.ISCTFeatureAvailability.Remote))
            {
                return true;
            }
            else if (this.isctFeature.HasFlag(Core.ISCTFeatureAvailability.Remote))
            {
                // Remote-only devices disable the periodic interval fields.
                return false;
            }
            else
            {
                // This branch also covers a value where no flag is set.
                return true;
            }
        }

        /// <summary>
        /// Gets the white space height.
        /// </summary>
        /// <value> The white space height. </value>
        public string WhiteSpaceHeight
        {
            get
            {
                // "0" removes the spacer when both feature sections are shown. Otherwise ".5*"
                // takes half a star share, filling the gap left by the missing section.
                if (this.isctFeature.HasFlag(Core.ISCTFeatureAvailability.Periodic) && this.isctFeature.HasFlag(Core.ISCTFeatureAvailability.Remote))
                {
                    return "0";
                }
                else
                {
                    return ".5*";
                }
            }
        }

        /// <summary>
        /// Gets for Error Message (Margin Resolution) 
        /// <see cref = "string"/> result containing the margin for the error message
        /// </summary>
        /// <value> The error message margin. </value>
        public string ErrorMessageMargin
        {
            get
            {
                // A WPF Thickness string "left,top,right,bottom". The top margin grows as fewer
                // sections are shown: both gives 0, Periodic only gives 100, and Remote only or
                // none gives 200.
                if (this.isctFeature.HasFlag(Core.ISCTFeatureAvailability.Periodic) && this.isctFeature.HasFlag(Core.ISCTFeatureAvailability.Remote))
                {
                    //Default (Scenario, Both features are available)
                    return "0,0,10,90";
                }
                else if (this.isctFeature.HasFlag(Core.ISCTFeatureAvailability.Periodic))
                {
                    return "0,100,10,90";
                }
                else
                {
                    // Reached for Remote only and also when no feature flag is set.
                    return "0,200,10,90";
                }
            }
        }

        private MisaVia.Core.ISCTFeatureAvailability isctFeature;
        
        // Properties exposed for National OEM Applet Integration
        // Changes to Default - do not display Update button on navigation bar
        // OEMs asked to have control over displaying Update Button navigation bar (If Update not performing well, hide it can be used)
        private bool canShowUpdateMenuItem;

        private bool hasBothFeatures;
    }
}
