// Stand-in for the native bridge to the sleep/wake agent (a Windows service that is not rebuilt
// here). It keeps the agent's state in memory: what a Set, Configure or Enable call stores, the
// matching Get returns. Cycle and error records are lists a caller fills, oldest first; they are
// walked newest first. ServiceAvailable = false makes isctConnect fail. Status 0 is success.
// It starts as a capable platform: both features available, remote wake capable, a hibernate
// timeout of three hours and update checks offered; records stay empty and no update is announced.
using System.Collections.Generic;
using System.Reflection;

namespace iSCT
{
    /// <summary>
    /// Calls of the agent bridge, over state held in memory.
    /// </summary>
    public static class AgentConnect
    {
        #region State

        /// <summary>
        /// Whether the agent service answers a connect.
        /// </summary>
        public static bool ServiceAvailable = true;

        public static FeatureAvailability Availability = FeatureAvailability.PeriodicWakeFeatureAvailable | FeatureAvailability.RemoteWakeFeatureAvailable;
        public static FeatureCapability Capability = FeatureCapability.RemoteWakeCapable;

        /// <summary>
        /// Cycle records, oldest first.
        /// </summary>
        public static readonly List<ISCT_CYCLE_DATA_CLR> Cycles = new List<ISCT_CYCLE_DATA_CLR>();

        /// <summary>
        /// Error records, oldest first.
        /// </summary>
        public static readonly List<ISCT_ERROR_DATA_CLR> Errors = new List<ISCT_ERROR_DATA_CLR>();

        /// <summary>
        /// Hibernate timeout of the power plan, in seconds.
        /// </summary>
        public static uint HibernateTimeout = 10800;

        public static uint RemoteWakeOnS4Capability;
        public static uint EnterpriseMode;
        public static uint CheckUpdateState = 1;

        /// <summary>
        /// The announced software update, or null when there is none.
        /// </summary>
        public static ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE_CLR SoftwareUpdate;

        private const uint Success = 0;
        private const uint Failure = 1;

        private static uint enableState;
        private static uint remoteWakeState;
        private static uint daytimeSleepDuration;
        private static int cycleCursor;
        private static int errorCursor;
        private static ISCT_NIGHTTIME_MODE_CLR nighttime = new ISCT_NIGHTTIME_MODE_CLR();
        private static ISCT_WEEKEND_MODE_CLR weekend = new ISCT_WEEKEND_MODE_CLR();

        #endregion

        #region Connection

        public static uint isctConnect()
        {
            return ServiceAvailable ? Success : Failure;
        }

        public static uint isctDisconnect()
        {
            return Success;
        }

        public static uint isvAppSyncStart()
        {
            return ServiceAvailable ? Success : Failure;
        }

        public static uint isvAppSyncDone()
        {
            return Success;
        }

        public static string isctGetVersionClr()
        {
            return typeof(AgentConnect).Assembly.GetName().Version.ToString();
        }

        #endregion

        #region Features

        public static FeatureAvailability GetFeatureAvailability()
        {
            return Availability;
        }

        public static FeatureCapability GetFeatureCapability()
        {
            return Capability;
        }

        public static uint isctGetPlatformRemoteWakeOnS4Capability()
        {
            return RemoteWakeOnS4Capability;
        }

        public static uint isctGetEnterpriseMode()
        {
            return EnterpriseMode;
        }

        public static uint isctGetCheckUpdateState()
        {
            return CheckUpdateState;
        }

        #endregion

        #region Records

        public static uint isctGetNumberOfCycles()
        {
            return (uint)Cycles.Count;
        }

        public static uint isctGetLastCycle(ISCT_CYCLE_DATA_CLR cycle)
        {
            cycleCursor = Cycles.Count;
            return isctGetPreviousCycle(cycle);
        }

        public static uint isctGetPreviousCycle(ISCT_CYCLE_DATA_CLR cycle)
        {
            return Step(Cycles, ref cycleCursor, cycle);
        }

        public static uint isctGetNumberOfErrors()
        {
            return (uint)Errors.Count;
        }

        public static uint isctGetLastError(ISCT_ERROR_DATA_CLR error)
        {
            errorCursor = Errors.Count;
            return isctGetPreviousError(error);
        }

        public static uint isctGetPreviousError(ISCT_ERROR_DATA_CLR error)
        {
            return Step(Errors, ref errorCursor, error);
        }

        public static uint isctGetCustomerReportMechanism(ISCT_CUSTOMER_REPORT_METHOD_CLR report)
        {
            return Success;
        }

        public static string isctGetErrorStringByCode(ISCT_ERROR_CODE code)
        {
            return code.ToString();
        }

        public static string isctGetNameStringOfWakeReason(ISCT_WAKEUP_REASON reason)
        {
            return reason.ToString();
        }

        public static string isctGetNameStringOfSuspendReason(ISCT_SUSPEND_REASON reason)
        {
            return reason.ToString();
        }

        /// <summary>
        /// Moves the cursor one record back and copies that record into target.
        /// </summary>
        private static uint Step<T>(List<T> records, ref int cursor, T target)
        {
            if (cursor <= 0 || cursor > records.Count)
            {
                return Failure;
            }

            cursor--;
            Copy(records[cursor], target);
            return Success;
        }

        private static void Copy<T>(T source, T target)
        {
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                field.SetValue(target, field.GetValue(source));
            }
        }

        #endregion

        #region Settings

        public static uint isctGetEnableState()
        {
            return enableState;
        }

        public static uint isctEnable()
        {
            enableState = 1;
            return Success;
        }

        public static uint isctDisable()
        {
            enableState = 0;
            return Success;
        }

        public static uint isctGetRemoteWakeState()
        {
            return remoteWakeState;
        }

        public static uint isctEnableRemoteWake()
        {
            remoteWakeState = 1;
            return Success;
        }

        public static uint isctDisableRemoteWake()
        {
            remoteWakeState = 0;
            return Success;
        }

        /// <summary>
        /// The daytime sleep duration, in seconds.
        /// </summary>
        public static uint isctGetDaytimeSleepDuration()
        {
            return daytimeSleepDuration;
        }

        public static uint isctSetDaytimeSleepDuration(uint seconds)
        {
            daytimeSleepDuration = seconds;
            return Success;
        }

        public static uint GetNighttimeMode(ISCT_NIGHTTIME_MODE_CLR mode)
        {
            Copy(nighttime, mode);
            return Success;
        }

        public static uint ConfigureNighttimeMode(ISCT_NIGHTTIME_MODE_CLR mode)
        {
            Copy(mode, nighttime);
            return Success;
        }

        public static uint GetWeekendMode(ISCT_WEEKEND_MODE_CLR mode)
        {
            Copy(weekend, mode);
            return Success;
        }

        public static uint ConfigureWeekendMode(ISCT_WEEKEND_MODE_CLR mode)
        {
            Copy(mode, weekend);
            return Success;
        }

        public static uint GetHibernateTimeoutValue()
        {
            return HibernateTimeout;
        }

        /// <summary>
        /// Clears every setting a Set, Configure or Enable call stored.
        /// </summary>
        public static uint isctRestoreDefaults()
        {
            enableState = 0;
            remoteWakeState = 0;
            daytimeSleepDuration = 0;
            nighttime = new ISCT_NIGHTTIME_MODE_CLR();
            weekend = new ISCT_WEEKEND_MODE_CLR();
            return Success;
        }

        #endregion

        #region Software update

        /// <summary>
        /// 1 while an update is announced, else 0.
        /// </summary>
        public static uint GetSoftwareUpdateStatus()
        {
            return SoftwareUpdate != null ? 1u : 0u;
        }

        public static uint GetSoftwareUpdateDetail(ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE_CLR update)
        {
            if (SoftwareUpdate == null)
            {
                return Failure;
            }

            Copy(SoftwareUpdate, update);
            return Success;
        }

        /// <summary>
        /// Drops the announced update.
        /// </summary>
        public static uint IgnoreSoftwareUpdate()
        {
            if (SoftwareUpdate == null)
            {
                return Failure;
            }

            SoftwareUpdate = null;
            return Success;
        }

        #endregion
    }
}
