// Stand-in for the enums of the native agent bridge. Only the members the program names are
// here; the wake values follow the numbers DashboardService tests for (0 and 9 are user wakes).
using System;

namespace iSCT
{
    /// <summary>
    /// Features the platform offers.
    /// </summary>
    [Flags]
    public enum FeatureAvailability
    {
        None = 0,
        PeriodicWakeFeatureAvailable = 1,
        RemoteWakeFeatureAvailable = 2
    }

    /// <summary>
    /// What the platform's hardware can do.
    /// </summary>
    [Flags]
    public enum FeatureCapability
    {
        None = 0,
        RemoteWakeCapable = 1
    }

    /// <summary>
    /// Why the system woke. Several names share a value: the agent reports the same number under
    /// a periodic-wake name and a platform name.
    /// </summary>
    public enum ISCT_WAKEUP_REASON
    {
        NONE = 0,
        PERIODIC = 1,
        NETWORK = 2,
        MAINTENANCE_RTC = 3,
        MAINTENANCE_ONLY_BATTERY = 4,
        REMOTE_WAKEUP_WOL = 5,
        REMOTE_WAKEUP_WOWL = 6,
        WAKE_DURATION_TIMER_EXPIRED = 7,
        OS = 8,
        USER = 9,
        SW_INITIATED = 0,
        BMC_S3_COMPLETE = 3,
        BMC_S4_COMPLETE = 4,
        BMC_S5_COMPLETE = 5,
        RETURN_FROM_POST_ON_MINI_ME = 6,
        RETURN_FROM_POST_ON_RSO = 7,
        BMC_RANDOM_TRIGGERED_WAKE = 8
    }

    /// <summary>
    /// Why the system went to sleep. 0 is a sleep the operating system started.
    /// </summary>
    public enum ISCT_SUSPEND_REASON
    {
        BMC_O_S_EVENT = 0
    }

    /// <summary>
    /// Days of the week as a bit mask.
    /// </summary>
    [Flags]
    public enum ISCT_WEEKDAY_SELECT
    {
        NONE = 0,
        ON_SUNDAY_ONLY = 0x01,
        ON_MONDAY_ONLY = 0x02,
        ON_TUESDAY_ONLY = 0x04,
        ON_WEDNESDAY_ONLY = 0x08,
        ON_THURSDAY_ONLY = 0x10,
        ON_FRIDAY_ONLY = 0x20,
        ON_SATURDAY_ONLY = 0x40
    }
}

/// <summary>
/// Error codes of the agent, in three ranges bounded by reserved markers: network detection,
/// periodic wake and remote wake.
/// </summary>
public enum ISCT_ERROR_CODE
{
    ISCT_ERROR_NOT_CAPABLE = 1,
    ISCT_ERROR_NOT_SUPPORTED = 2,
    ISCT_ERROR_ENABLING_ND_FAILED = 3,
    ISCT_ERROR_INIT_FAILED = 4,
    ISCT_ERROR_INIT_NOT_FINISHED_INTIME = 5,
    ISCT_ERROR_LAST_RESERVED_ND = 99,

    ISCT_ERROR_FIRST_RESERVED_PWG = 100,
    ISCT_ERROR_BAD_HANDLES_IN_MAIN_SM = 101,
    ISCT_ERROR_BATTERY_LOW = 102,
    ISCT_ERROR_CREATE_IP_TIMER = 103,
    ISCT_ERROR_CREATE_SLEEP_DURATION_TIMER = 104,
    ISCT_ERROR_CREATE_WAKE_DURATION_TIMER = 105,
    ISCT_ERROR_FAILED_CREATE_EVENT = 106,
    ISCT_ERROR_PWG_MODULES_INSTALL_ERROR = 107,
    ISCT_ERROR_MODULES_MISSING = 108,
    ISCT_ERROR_NO_NETWORK_CONNECTION = 109,
    ISCT_ERROR_NWH_DLL_WRONG_VERSION = 110,
    ISCT_ERROR_DLL_MISSING = 111,
    ISCT_ERROR_OUTLOOK_CONNECTION_FAILED = 112,
    ISCT_ERROR_OUTLOOK_NOT_RUNNING = 113,
    ISCT_ERROR_OUTLOOK_NOT_SUPPORTED = 114,
    ISCT_ERROR_OUTLOOK_SYNC_ERROR = 115,
    ISCT_ERROR_OVER_TEMPERATURE = 116,
    ISCT_ERROR_UNABLE_TO_ASYNC_INIT = 117,
    ISCT_ERROR_UNABLE_TO_SUSPEND = 118,
    ISCT_ERROR_UNRECOGNIZED_EVENT_IN_MAIN_SM = 119,
    ISCT_ERROR_VPN_FAILED = 120,
    ISCT_ERROR_LAST_RESERVED_PWG = 199,

    ISCT_ERROR_CERTIFICATE_FAILED = 200,
    ISCT_ERROR_DRIVER_UPGRADE_REQUIRED = 201,
    ISCT_ERROR_RW_INIT = 202,
    ISCT_ERROR_RW_UPGRADE_REQUIRED = 203,
    ISCT_ERROR_LAST_RESERVED_RW = 299
}
