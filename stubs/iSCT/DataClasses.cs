// Stand-in for the data classes of the native agent bridge. Members are public fields: the log
// export reads them by reflection in declaration order, so that order is part of the contract.
namespace iSCT
{
    /// <summary>
    /// One sleep/wake cycle. Timestamps are seconds since 1970 (UTC).
    /// </summary>
    public class ISCT_CYCLE_DATA_CLR
    {
        public long SleepTimeStamp;
        public long WakeTimeStamp;
        public uint WakeDuration;
        public int WakeReason;
        public int SleepReason;
        public int OutlookEmailReceived;
        public long IMAPPacketReceived;
        public long POP3PacketReceived;
        public long MediaTrafficDetected;
    }

    /// <summary>
    /// One error the agent met. The timestamp is seconds since 1970 (UTC).
    /// </summary>
    public class ISCT_ERROR_DATA_CLR
    {
        public long ErrorTimeStamp;
        public int ErrorCode;
    }

    /// <summary>
    /// Nighttime mode: durations and times in minutes.
    /// </summary>
    public class ISCT_NIGHTTIME_MODE_CLR
    {
        public bool EnableState;
        public uint SleepDuration;
        public uint DuskMinutes;
        public uint DawnMinutes;
    }

    /// <summary>
    /// Weekend mode: the sleep duration in minutes and the days it applies to.
    /// </summary>
    public class ISCT_WEEKEND_MODE_CLR
    {
        public bool EnableState;
        public uint SleepDuration;
        public ISCT_WEEKDAY_SELECT DaysSelected;
    }

    /// <summary>
    /// A software update the agent has announced.
    /// </summary>
    public class ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE_CLR
    {
        public string DownloadUrl;
        public string VersionString;
    }

    /// <summary>
    /// Where customer reports go. The program reads none of it.
    /// </summary>
    public class ISCT_CUSTOMER_REPORT_METHOD_CLR
    {
    }
}
