#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using iSCT;
using MisaVia.Localization;
using MisaVia.Core;

#endregion

namespace MisaVia.Data
{
    /// <summary>
    /// Builds dashboard totals from the agent's cycle records. RefreshEventHistoryData must run
    /// before the properties hold anything; until then they keep their default values.
    /// </summary>
    public class DashboardService : IDashboardService
    {
        #region Constructor

        public DashboardService()
        {
            this.eventHistoryDataService = new EventHistoryDataService();
            this.eventHistory = new List<EventHistoryItem>();
            this.lastSleepCycleEventHistory = new List<EventHistoryItem>();
        }

        #endregion

        #region Methods

        private void GetEventHistoryData()
        {
            IList<ISCT_CYCLE_DATA_CLR> allCycleData = AgentConnectService.Instance.GetAllCycles();
            this.eventHistory = this.eventHistoryDataService.CreateEventHistoryFromCycleData(allCycleData);

            // Both lists are re-sorted by sleep time so that the pairing loop below can match them
            // by index.
            this.eventHistory = this.eventHistory.OrderBy(e => e.SleepTime).ToList();
            allCycleData = allCycleData.ToList().OrderBy(c => c.SleepTimeStamp).ToList();

            // Relies on eventHistory and allCycleData being in the same SleepTime order, so index
            // i names the same cycle in both lists. The last cycle is skipped because it has no
            // following cycle to inspect.
            for (int i = 0; i < this.eventHistory.Count(); i++)
            {
                if (i != (this.eventHistory.Count() - 1))
                {
                    if ((allCycleData[i].WakeReason == (uint)ISCT_WAKEUP_REASON.SW_INITIATED) ||
                        (allCycleData[i].WakeReason == (uint)ISCT_WAKEUP_REASON.BMC_S3_COMPLETE) ||
                        (allCycleData[i].WakeReason == (uint)ISCT_WAKEUP_REASON.BMC_S4_COMPLETE) ||
                        (allCycleData[i].WakeReason == (uint)ISCT_WAKEUP_REASON.BMC_S5_COMPLETE) ||
                        (allCycleData[i].WakeReason == (uint)ISCT_WAKEUP_REASON.RETURN_FROM_POST_ON_MINI_ME) ||
                        (allCycleData[i].WakeReason == (uint)ISCT_WAKEUP_REASON.RETURN_FROM_POST_ON_RSO) ||
                        (allCycleData[i].WakeReason == (uint)ISCT_WAKEUP_REASON.BMC_RANDOM_TRIGGERED_WAKE))
                    {
                        // A cycle counts as ended by a user sleep only when the next cycle's sleep
                        // reason is an OS event and the next wake was not user-initiated; the flag
                        // goes on the earlier cycle.
                        if ((allCycleData[i + 1].SleepReason == (uint)ISCT_SUSPEND_REASON.BMC_O_S_EVENT) && (!this.eventHistory[i + 1].IsUserInitiatedWake))
                        {
                            this.eventHistory[i].IsUserInitiatedSleep = true;
                        }
                    }
                }
            }
        }

        public void RefreshEventHistoryData()
        {
            this.GetEventHistoryData();
            this.lastSleepCycleEventHistory.Clear();

            // Walks from the newest wake backwards and stops at the first user-initiated sleep.
            // That cycle is not added, so the list holds only the cycles after the user last
            // slept. If no cycle has the flag, every cycle is included.
            foreach (EventHistoryItem e in this.eventHistory.OrderByDescending(e => e.WakeTime))
            {
                if (e.IsUserInitiatedSleep == true)
                    break;
                this.lastSleepCycleEventHistory.Add(e);
            }

            this.count = this.GetTotalNumberOfWakeSinceLastUserInitiatedSleep();
            this.wakeTime = this.GetLastWakeTimeNonuserInitiated();
            this.sleepTime = this.GetLastSleepTimeUserInitiated();
            // The totals are stored as decimal using the current UI language as the format
            // provider.
            this.emailBytes = Convert.ToDecimal(this.GetTotalEmailDataTransferredSinceLastUserInitiatedSleepInBytes(), TranslationManager.Instance.CurrentLanguage);
            this.mediaBytes = Convert.ToDecimal(this.GetTotalMediaDataTransferredSinceLastUserInitiatedSleepInBytes(), TranslationManager.Instance.CurrentLanguage);
            this.exchangeEmail = this.GetTotalExchangeEmailTransferredSinceLastUserInitiatedSleep();
        }

        /// <summary>
        /// Get the last wake time for an Non-user initiated wake 
        /// </summary>
        /// <returns>Last wake time for an Non-user initiated wake  </returns>
        public DateTime? GetLastWakeTimeNonuserInitiated()
        {
            foreach (EventHistoryItem e in this.eventHistory.OrderByDescending(e => e.WakeTime))
            {
                if (e.IsUserInitiatedWake == false)
                {
                    return e.WakeTime;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the last sleep time for user-initiated sleep
        /// </summary>
        /// <returns>Last sleep time for user-initiated </returns>
        public DateTime? GetLastSleepTimeUserInitiated()
        {
            // The list runs newest first. Index i-1 is the cycle just after the user-initiated
            // sleep at index i, and its sleep time is returned.
            IList<EventHistoryItem> tempEventlist = this.eventHistory.OrderByDescending(e => e.WakeTime).ToList();

            // A single cycle has nothing older to compare with, so its own sleep time is used.
            // With no cycles at all, the loop never runs and null is returned.
            if (tempEventlist.Count() == 1)
            {
                return tempEventlist[0].SleepTime;
            }

            for (int i = 1; i < tempEventlist.Count(); i++)
            {
                if (tempEventlist[i].IsUserInitiatedSleep == true)
                {
                    return (tempEventlist[i - 1].SleepTime);
                }
                else if (i == (tempEventlist.Count() - 1)) // at the last index of tempEventlist and did not stumble upon a user initiated sleep
                {
                    // If no user-initiated sleep is found, the oldest cycle's sleep time is
                    // returned. With a list of two, i=1 is both the first and the last index, so
                    // the check on index 1 runs before this fallback.
                    return tempEventlist[i].SleepTime;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the total number of wakes in the last 24 hours
        /// </summary>
        /// <returns>Total number of wakes in the last 24 hours</returns>
        public int GetTotalNumberOfWakeInLast24Hours()
        {
            // Compares against UTC, which assumes the converter gives WakeTime in UTC. Only
            // automatic wakes are counted.
            int count = this.eventHistory.Count(e => (e.WakeTime >= DateTime.UtcNow.AddDays(-1)) && (e.IsUserInitiatedWake == false));
            return count;
        }

        /// <summary>
        /// Get the total number of non-user initiated wakes since the last user initiated sleep
        /// </summary>
        /// <returns>Total number of non-user initiated wakes since the last user initiated sleep</returns>
        public int GetTotalNumberOfWakeSinceLastUserInitiatedSleep()
        {
            int count = this.lastSleepCycleEventHistory.Count(e => (e.IsUserInitiatedWake == false));
            return count;
        }

        /// <summary>
        /// Gets the total amount of email data (bytes) transferred in the last 24 hours
        /// </summary>
        /// <returns>total amount of email data (bytes) transferred in the last 24 hours </returns>
        public long GetTotalEmailDataTransferredLast24HoursInBytes()
        {
            try
            {
                // Sums over all cycles that woke in the last 24 hours, whether or not the wake was
                // user-initiated. On any failure, such as a long overflow, it returns 0.
                long sum = this.eventHistory.Where(e => (e.WakeTime >= DateTime.UtcNow.AddDays(-1))).Select(e => (e.EmailBytes)).Sum();
                return sum;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the total amount of email data (bytes) transferred during the last sleep cycle
        /// </summary>
        /// <returns>total amount of email data (bytes) transferred during the last sleep cycle </returns>
        public long GetTotalEmailDataTransferredSinceLastUserInitiatedSleepInBytes()
        {
            try
            {
                // A failed sum, such as an overflow, is reported as 0 instead of being thrown.
                long sum = this.lastSleepCycleEventHistory.Sum(e => (e.EmailBytes));
                return sum;
            }
            catch
            {
                return 0;
            } 
        }

        /// <summary>
        /// Gets the total amount of Exchange email transferred since last user initiated sleep cycle
        /// </summary>
        /// <returns>Exchange emails</returns>
        public int GetTotalExchangeEmailTransferredSinceLastUserInitiatedSleep()
        {
            try
            {
                int sum = this.lastSleepCycleEventHistory.Sum(e => (e.ExchangeEmail));
                return sum;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the total amount of media data (bytes) transferred in the last 24 hours
        /// </summary>
        /// <returns>total amount of media data (bytes) transferred in the last 24 hours</returns>
        public long GetTotalMediaDataTransferredLast24HoursInBytes()
        {
            try
            {
                long sum = this.eventHistory.Where(e => (e.WakeTime >= DateTime.UtcNow.AddDays(-1))).Select(e => e.MediaBytes).Sum();
                return sum;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the total amount of media data (bytes) transferred during the last sleep cycle
        /// </summary>
        /// <returns>total amount of media data (bytes) transferred during the last sleep cycle</returns>
        public long GetTotalMediaDataTransferredSinceLastUserInitiatedSleepInBytes()
        {
            try
            {
                long sum = this.lastSleepCycleEventHistory.Sum(e => (e.MediaBytes));
                return sum;
            }
            catch
            {
                return 0;
            }
        }

        #endregion

        #region Properties

       public int Count
        {
            get { return this.count; }
        }

        public DateTime? WakeTime
        {
            get { return wakeTime; }
        }

        public DateTime? SleepTime
        {
            get { return sleepTime; }
        }

        public decimal EmailBytes
        {
            get { return emailBytes; }
        }

        public decimal MediaBytes
        {
            get { return mediaBytes; }
        }

        public int ExchangeEmail
        {
            get { return exchangeEmail; }
        }

        #endregion

        #region Fields

        EventHistoryDataService eventHistoryDataService;
        IList<EventHistoryItem> eventHistory;
        IList<EventHistoryItem> lastSleepCycleEventHistory;
        int count;
        DateTime? wakeTime;
        DateTime? sleepTime;
        decimal emailBytes;
        decimal mediaBytes;
        int exchangeEmail;

        #endregion
    }
    
}
