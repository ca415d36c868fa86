using System;
using System.Collections.Generic;

namespace MisaVia.Core
{
    /// <summary>
    /// The agent's settings as the screens use them: durations of nighttime and weekend sleep in
    /// hours, the daytime wake interval and the hibernate timeout in minutes, times of day as
    /// TimeSpans.
    /// </summary>
    public class AgentSettings
    {
        #region Constructors

        public AgentSettings(int nighttimeSleepDuration, int weekendSleepDuration)
        {
            this.NighttimeSleepDuration = nighttimeSleepDuration;
            this.WeekendSleepDuration = weekendSleepDuration;
            this.WeekendDays = new List<DayOfWeek>();
        }

        #endregion

        #region Properties

        public int NighttimeSleepDuration { get; set; }

        public int WeekendSleepDuration { get; set; }

        public bool AlwaysUpdateIsEnabled { get; set; }

        public bool AlwaysUpdateIsCapable { get; set; }

        public bool RemoteWakeIsEnabled { get; set; }

        public bool RemoteWakeIsCapable { get; set; }

        public bool RemoteWakeS4IsCapable { get; set; }

        public int DaytimeSleepDuration { get; set; }

        public bool NighttimeModeIsEnabled { get; set; }

        public TimeSpan NighttimeModeStartTime { get; set; }

        public TimeSpan NighttimeModeEndTime { get; set; }

        public int HibernateTimeout { get; set; }

        public IList<DayOfWeek> WeekendDays { get; set; }

        public bool WeekendModeIsEnabled { get; set; }

        public bool SoftwareUpdateAvailable { get; set; }

        #endregion
    }
}
