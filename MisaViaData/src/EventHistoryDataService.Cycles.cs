using System;
using System.Collections.Generic;
using System.Globalization;
using MisaVia.Core;

namespace MisaVia.Data
{
    /// <summary>
    /// The cycle half of the event history: one row per agent cycle.
    /// </summary>
    public partial class EventHistoryDataService
    {
        /// <summary>
        /// One EventHistoryItem per cycle, in the cycles' order: times through the timestamp
        /// converter, reason texts from the agent, IMAP and POP3 bytes summed as mail. Wake
        /// reasons 0 and 9 are user wakes; every other reason is an automatic wake. The dashboard
        /// builds its rows here too.
        /// </summary>
        public IList<EventHistoryItem> CreateEventHistoryFromCycleData(IList<iSCT.ISCT_CYCLE_DATA_CLR> cycles)
        {
            IList<EventHistoryItem> eventHistory = new List<EventHistoryItem>();

            foreach (iSCT.ISCT_CYCLE_DATA_CLR cycleData in cycles)
            {
                var item = new EventHistoryItem
                {
                    SleepTime = (DateTime)this.timeStampConverter.Convert(cycleData.SleepTimeStamp, typeof(DateTime), null, CultureInfo.CurrentUICulture),
                    WakeTime = (DateTime)this.timeStampConverter.Convert(cycleData.WakeTimeStamp, typeof(DateTime), null, CultureInfo.CurrentUICulture),
                    WakeReason = AgentConnectService.Instance.GetStringWakeReason(cycleData.WakeReason),
                    SleepReason = AgentConnectService.Instance.GetStringSleepReason(cycleData.SleepReason),
                    WakeCode = cycleData.WakeReason,
                    IsUserInitiatedWake = cycleData.WakeReason == (int)iSCT.ISCT_WAKEUP_REASON.SW_INITIATED ||
                                          cycleData.WakeReason == (int)iSCT.ISCT_WAKEUP_REASON.USER,
                    ExchangeEmail = cycleData.OutlookEmailReceived,
                    EmailBytes = cycleData.IMAPPacketReceived + cycleData.POP3PacketReceived,
                    MediaBytes = cycleData.MediaTrafficDetected
                };
                item.Activity = GetActivity(item);
                eventHistory.Add(item);
            }

            return eventHistory;
        }

        /// <summary>
        /// Media together with any mail, media, Exchange mail, other mail, or nothing.
        /// </summary>
        private static EventHistoryActivity GetActivity(EventHistoryItem item)
        {
            bool mail = item.ExchangeEmail > 0 || item.EmailBytes > 0;
            if (item.MediaBytes > 0)
            {
                return mail ? EventHistoryActivity.MEDIAEMAIL_UPDATED : EventHistoryActivity.MEDIA_UPDATED;
            }

            if (item.ExchangeEmail > 0)
            {
                return EventHistoryActivity.EXCHANGE_UPDATED;
            }

            return item.EmailBytes > 0 ? EventHistoryActivity.EMAIL_UPDATED : EventHistoryActivity.NOACTION_TAKEN;
        }
    }
}
