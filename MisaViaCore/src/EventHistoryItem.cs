using System;

namespace MisaVia.Core
{
    /// <summary>
    /// What a wake did. ERROR, the default, is the activity of a standalone error row.
    /// </summary>
    public enum EventHistoryActivity
    {
        ERROR = 0,
        MEDIA_UPDATED,
        EXCHANGE_UPDATED,
        EMAIL_UPDATED,
        OTHER_UPDATED,
        MEDIAEMAIL_UPDATED,
        NOACTION_TAKEN
    }

    /// <summary>
    /// One row of the event history: a sleep/wake cycle or a standalone error.
    /// </summary>
    public class EventHistoryItem
    {
        #region Properties

        public DateTime SleepTime { get; set; }

        public DateTime WakeTime { get; set; }

        public string SleepReason { get; set; }

        public string WakeReason { get; set; }

        /// <summary>
        /// The agent's wake reason code; 99 marks a standalone error row.
        /// </summary>
        public int WakeCode { get; set; }

        public bool IsUserInitiatedWake { get; set; }

        public bool IsUserInitiatedSleep { get; set; }

        public int ExchangeEmail { get; set; }

        public long EmailBytes { get; set; }

        public long MediaBytes { get; set; }

        public EventHistoryActivity Activity { get; set; }

        public bool IsError { get; set; }

        public string Information { get; set; }

        #endregion
    }
}
