using System;

namespace MisaVia.Core
{
    /// <summary>
    /// The agent features a platform offers. Several names share a value: periodic wake is also
    /// "Always Update" (AU), remote wake is also DPT, and Both needs both bits.
    /// </summary>
    [Flags]
    public enum ISCTFeatureAvailability
    {
        None = 0,
        PeriodicWakeFeatureAvailable = 1,
        Periodic = PeriodicWakeFeatureAvailable,
        RemoteWakeFeatureAvailable = 2,
        Remote = RemoteWakeFeatureAvailable,
        DPT = RemoteWakeFeatureAvailable,
        Both = PeriodicWakeFeatureAvailable | RemoteWakeFeatureAvailable,
        DPTAndAUSupported = Both,
        AccessLogging = 4
    }
}
