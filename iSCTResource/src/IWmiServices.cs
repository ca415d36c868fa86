/*
 * Exposes the machine's last boot time, which WmiServices reads from WMI.
 */
using System;

namespace iSCTResource
{
    public interface IWmiServices
    {
        DateTime LastBootTime { get; }
    }
}
