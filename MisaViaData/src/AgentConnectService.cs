/*
 * Wraps the native iSCT agent calls in one lazily created service object. Three flags track the
 * connection and the application-sync start and done results. The service also converts agent
 * structures into the application's settings, error, cycle and update types. The settings and OEM
 * methods call AlwaysConnect first, so a false connection flag triggers a reconnect before any
 * query. Agent status codes count as success only when zero, while on/off queries count as true
 * only when they return 1. OEM feature flags are copied into the application's config file so they
 * can still be served when the agent cannot be reached.
 */
using MisaVia.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Xml.Linq;
using System.Xml.XPath;

namespace MisaVia.Data
{
    /// <summary>
    /// Service to execute iSCT Agent commands.
    /// This is a singleton service.
    /// </summary>
    public class AgentConnectService : IAgentConnectService
    {
        /// <summary>
        /// Instance of the AgentConnectService.
        /// </summary>
        private static AgentConnectService agentConnectService;

        /// <summary>
        /// Whether this application has successfully connected to the iSCT Agent.
        /// </summary>
        private bool isConnected;

        /// <summary>
        /// Whether this application has successfully started an iSCT Application Sync.
        /// </summary>
        private bool appSyncStartStatus;

        /// <summary>
        /// Whether this application has successfully stopped an outstanding iSCT Application Sync.
        /// </summary>
        private bool appSyncDoneStatus;

        #region Singleton initializer
        /// <summary>
        /// Get an instance of the AgentConnectService Service
        /// </summary>
        /// <returns>the AgentConnectService instance</returns>
        public static IAgentConnectService Instance
        {
            get
            {
                // Creation waits until the first access, and because the constructor calls
                // ConnectToAgent, that first access also makes the initial connection attempt.
                if (agentConnectService == null)
                {
                    agentConnectService = new AgentConnectService();
                }

                return agentConnectService;
            }
        }

        #endregion Singleton initializer

        /// <summary>
        /// Initializes a new instance of the AgentConnectService class.
        /// </summary>
        public AgentConnectService()
        {
            // Connects as soon as the object exists; a nonzero status only leaves isConnected
            // false, and later AlwaysConnect calls retry.
            this.ConnectToAgent();
        }

        #region IAgentConnectService Members

        #region Connect/Disconnect

        /// <summary>
        /// Gets a value indicating whether this application has connected to the Agent.
        /// </summary>
        /// <value>Whether this application is connected to the Agent.</value>
        public bool IsConnected
        {
            // Reports the flag set by the last connect or disconnect; reading it does not contact
            // the agent.
            get { return this.isConnected; }
        }

        /// <summary>
        /// Connect to the iSCT Agent.
        /// </summary>
        public void ConnectToAgent()
        {
            // Only a zero status counts as connected.
            uint status = iSCT.AgentConnect.isctConnect();
            // Any nonzero status, whatever its value, counts as failure and overwrites an earlier
            // true.
            if (status == 0)
            {
                this.isConnected = true;
            }
            else
            {
                this.isConnected = false;
            }
        }

        /// <summary>
        /// Returns the cached flag when it is already true, so the agent is contacted only while
        /// the flag is false. GetAgentSettings, SaveAgentSettings and GetOEMSettings use the result
        /// to decide whether to talk to the agent at all.
        /// </summary>
        public bool AlwaysConnect()
        {
            //check if disconnected. --always connect
            if (!this.isConnected)
            {
                this.ConnectToAgent();
            }
            return this.isConnected;
        }

        /// <summary>
        /// Gets a value indicating whether we have gotten permission to connect from the
        /// iSCT Agent.
        /// </summary>
        /// <remarks>
        /// This method was based on http://msdn.microsoft.com/en-us/library/ms974577.aspx
        /// </remarks>
        public bool AppSyncStartStatus
        {
            get
            {
                // Holds the outcome of the most recent StartAppSync call; it stays false until
                // StartAppSync has run and returned zero.
                return this.appSyncStartStatus;
            }
        }

        public bool AppSyncDoneStatus
        {
            get
            {
                // Written by both StopAppSync and DisconnectToAgent, so it reports whichever of
                // the two ran last.
                return this.appSyncDoneStatus;
            }
        }

        /// <summary>
        /// Ask the Agent for permission to connect
        /// </summary>
        public void StartAppSync()
        {
            uint appSyncStartResult = iSCT.AgentConnect.isvAppSyncStart();
            // Each call overwrites the flag, so a later failed call clears an earlier success.
            if (appSyncStartResult == 0)
            {
                this.appSyncStartStatus = true;
            }
            else
            {
                this.appSyncStartStatus = false;
            }
        }

        /// <summary>
        /// If we have permission to do so, signal to the Agent that we're
        /// done with the connection.
        /// </summary>
        public void StopAppSync()
        {
            uint appSyncDoneResult = iSCT.AgentConnect.isvAppSyncDone();
            // As with StartAppSync, only a zero status sets the flag, and each call replaces the
            // previous result.
            if (appSyncDoneResult == 0)
            {
                this.appSyncDoneStatus = true;
            }
            else
            {
                this.appSyncDoneStatus = false;
            }
        }
        #endregion Connect/Disconnect

        #region Features Availability, Capability Queries

        public iSCT.FeatureAvailability FeatureAvailability
        {
            get
            {
                // Queried from the agent on every read; nothing is cached here.
                return iSCT.AgentConnect.GetFeatureAvailability();
            }
        }

        public iSCT.FeatureCapability FeatureCapability
        {
            get
            {
                // Read fresh on every access, like FeatureAvailability; GetAgentSettings makes its
                // own direct call instead of using this property.
                return iSCT.AgentConnect.GetFeatureCapability();
            }
        }

        #endregion Features Availability, Capability Queries

        #region Error Data Queries

        public int NumberOfErrors
        {
            get
            {
                // The agent's unsigned count is cast to int.
                return (int)iSCT.AgentConnect.isctGetNumberOfErrors();
            }
        }

        /// <summary>
        /// Get list of all errors the Agent has encountered.
        /// </summary>
        /// <returns>A list of all errors the Agent has encountered.</returns>
        public IList<iSCT.ISCT_ERROR_DATA_CLR> GetAllErrors()
        {
            // Walks the agent's error log from the entry returned by isctGetLastError and steps
            // back with isctGetPreviousError until a nonzero status. The list therefore starts
            // with the last error, and it is empty when the first call fails.
            IList<iSCT.ISCT_ERROR_DATA_CLR> errorCollection = new List<iSCT.ISCT_ERROR_DATA_CLR>();

            iSCT.ISCT_ERROR_DATA_CLR currError = new iSCT.ISCT_ERROR_DATA_CLR();

            uint status = iSCT.AgentConnect.isctGetLastError(currError);

            while (status == 0)
            {
                errorCollection.Add(currError);
                // A new object is created for each read so that every list entry is a separate
                // instance; the object passed to the call that fails is discarded.
                currError = new iSCT.ISCT_ERROR_DATA_CLR();
                status = iSCT.AgentConnect.isctGetPreviousError(currError);
            }

            return errorCollection;
        }

        /// <summary>
        /// Translates an error code to a string.
        /// </summary>
        /// <param name="errorCode">an error code to translate</param>
        /// <returns>a string representation of that error code</returns>
        public string GetStringErrorReason(int errorCode)
        {
            // The int is cast to the enum without a range check, so any code value is passed on to
            // the agent for translation.
            return iSCT.AgentConnect.isctGetErrorStringByCode((ISCT_ERROR_CODE)errorCode);
        }

        /// <summary>
        /// Translates a sleep code to a string.
        /// </summary>
        /// <param name="sleepCode">a sleep code to translate</param>
        /// <returns>a string representation of that sleep code</returns>
        public string GetStringSleepReason(int sleepCode)
        {
            // Same pass-through cast as for error codes, here to the suspend-reason enum.
            return iSCT.AgentConnect.isctGetNameStringOfSuspendReason((iSCT.ISCT_SUSPEND_REASON)sleepCode);
        }

        /// <summary>
        /// Translates a wake code to a string.
        /// </summary>
        /// <param name="wakeCode">a wake code to translate</param>
        /// <returns>a string representation of that wake code</returns>
        public string GetStringWakeReason(int wakeCode)
        {
            // Same pass-through cast, to the wakeup-reason enum.
            return iSCT.AgentConnect.isctGetNameStringOfWakeReason((iSCT.ISCT_WAKEUP_REASON)wakeCode);
        }

        #endregion

        #region Cycle Data Queries

        /// <summary>
        /// Gets the number of Cycles to date.
        /// </summary>
        /// <value>Cycle count</value>
        public int NumberOfCycles
        {
            get
            {
                return (int)iSCT.AgentConnect.isctGetNumberOfCycles();
            }
        }

        /// <summary>
        /// Get list of all cycles the Agent has encountered.
        /// </summary>
        /// <returns>A list of all cycles the Agent has encountered.</returns>
        public IList<iSCT.ISCT_CYCLE_DATA_CLR> GetAllCycles()
        {
            // Uses the same backward walk as GetAllErrors, so cycles come last-first. Callers that
            // need them in time order sort them, as AddErrorMessagesToEventCycles does by
            // SleepTimeStamp.
            IList<iSCT.ISCT_CYCLE_DATA_CLR> cycleCollection = new List<iSCT.ISCT_CYCLE_DATA_CLR>();

            iSCT.ISCT_CYCLE_DATA_CLR currCycle = new iSCT.ISCT_CYCLE_DATA_CLR();

            uint status = iSCT.AgentConnect.isctGetLastCycle(currCycle);

            while (status == 0)
            {
                cycleCollection.Add(currCycle);
                currCycle = new iSCT.ISCT_CYCLE_DATA_CLR();
                status = iSCT.AgentConnect.isctGetPreviousCycle(currCycle);
            }

            return cycleCollection;
        }

        #endregion Cycle Data Queries

        #region Customer Report Queries

        /// <summary>
        /// Gets information about where customer reports should be sent.
        /// </summary>
        public iSCT.ISCT_CUSTOMER_REPORT_METHOD_CLR GetCustomerReport()
        {
            iSCT.ISCT_CUSTOMER_REPORT_METHOD_CLR customerReport = new iSCT.ISCT_CUSTOMER_REPORT_METHOD_CLR();
            // The status this call returns is ignored, so the caller gets the object whether or
            // not the query succeeded.
            iSCT.AgentConnect.isctGetCustomerReportMechanism(customerReport);
            return customerReport;
        }

        #endregion
        public void DisconnectToAgent()
        {
            // App sync is ended before disconnecting, and its result is stored whether or not the
            // disconnect itself succeeds.
            this.appSyncDoneStatus = iSCT.AgentConnect.isvAppSyncDone() == 0 ? true : false;
            // isConnected is cleared only on a zero status; if the disconnect fails, the flag
            // keeps its previous value.
            if (iSCT.AgentConnect.isctDisconnect() == 0)
            {
                this.isConnected = false;
            }
        }

        #endregion IAgentConnectService Members

        #region build server comm

        public string BuildVersion
        {
            get
            {
                // Read from the agent on every access.
                return iSCT.AgentConnect.isctGetVersionClr();
            }
        }

        #endregion build server comm

        #region Agent Settings Queries

        /// <summary>
        /// Used to retrieve agent specific settings
        /// </summary>
        /// <returns>agent settings in an abstract class</returns>
        public AgentSettings GetAgentSettings()
        {
            //check if disconnected. --always connect
            if (this.AlwaysConnect())
            {
                //Get Feature Capability
                iSCT.FeatureCapability cap = iSCT.AgentConnect.GetFeatureCapability();
                //Get Weekend Agent Settings 
                iSCT.ISCT_WEEKEND_MODE_CLR weekend = new iSCT.ISCT_WEEKEND_MODE_CLR();
                // The return values of GetWeekendMode and GetNighttimeMode are not checked, so
                // both structures are used as they were filled.
                iSCT.AgentConnect.GetWeekendMode(weekend);
                //Get Nighttime Agent Settings 
                iSCT.ISCT_NIGHTTIME_MODE_CLR nighttime = new iSCT.ISCT_NIGHTTIME_MODE_CLR();
                iSCT.AgentConnect.GetNighttimeMode(nighttime);

                // Durations from the agent are divided by 60 with integer truncation, and
                // SaveAgentSettings multiplies by 60 again. For example, 1800 reads as 30, while
                // 90 reads as 1 and would be saved back as 60. The night window keeps only whole
                // hours: DuskMinutes 1290 gives 21, a 21:00 start, which SaveAgentSettings writes
                // back as 1260 minutes.
                AgentSettings ret = new AgentSettings((int)nighttime.SleepDuration / 60,
                                                      (int)weekend.SleepDuration / 60)
                {
                    AlwaysUpdateIsEnabled = iSCT.AgentConnect.isctGetEnableState() == 1 ? true : false,
                    RemoteWakeS4IsCapable = iSCT.AgentConnect.isctGetPlatformRemoteWakeOnS4Capability() == 1 ? true : false,
                    RemoteWakeIsEnabled = iSCT.AgentConnect.isctGetRemoteWakeState() == 1 ? true : false,
                    DaytimeSleepDuration = (int)(iSCT.AgentConnect.isctGetDaytimeSleepDuration() / 60),
                    NighttimeModeIsEnabled = nighttime.EnableState,
                    NighttimeModeStartTime = new TimeSpan((int)nighttime.DuskMinutes / 60, 0, 0),
                    NighttimeModeEndTime = new TimeSpan((int)nighttime.DawnMinutes / 60, 0, 0),
                    HibernateTimeout = (int)iSCT.AgentConnect.GetHibernateTimeoutValue() / 60
                };

                //Determine whether remote wake feature is both available and capable
                if ((cap & iSCT.FeatureCapability.RemoteWakeCapable) == iSCT.FeatureCapability.RemoteWakeCapable)
                {
                    // The capability bit alone decides RemoteWakeIsCapable.
                    ret.RemoteWakeIsCapable = true;
                }
                else
                {
                    ret.RemoteWakeIsCapable = false;
                    // Without the capability bit, the enabled state read from the agent is
                    // overridden to false, so the settings never report remote wake as on when the
                    // platform cannot do it.
                    ret.RemoteWakeIsEnabled = false;
                }

                //Set the days selected
                ret.WeekendDays = new List<DayOfWeek>();

                // Each weekday bit is tested on its own, so any combination of days can appear,
                // added in Monday-to-Sunday order; no bits set leaves the list empty.
                if ((weekend.DaysSelected & iSCT.ISCT_WEEKDAY_SELECT.ON_MONDAY_ONLY) == iSCT.ISCT_WEEKDAY_SELECT.ON_MONDAY_ONLY)
                {
                    ret.WeekendDays.Add(DayOfWeek.Monday);
                }

                if ((weekend.DaysSelected & iSCT.ISCT_WEEKDAY_SELECT.ON_TUESDAY_ONLY) == iSCT.ISCT_WEEKDAY_SELECT.ON_TUESDAY_ONLY)
                {
                    ret.WeekendDays.Add(DayOfWeek.Tuesday);
                }

                if ((weekend.DaysSelected & iSCT.ISCT_WEEKDAY_SELECT.ON_WEDNESDAY_ONLY) == iSCT.ISCT_WEEKDAY_SELECT.ON_WEDNESDAY_ONLY)
                {
                    ret.WeekendDays.Add(DayOfWeek.Wednesday);
                }

                if ((weekend.DaysSelected & iSCT.ISCT_WEEKDAY_SELECT.ON_THURSDAY_ONLY) == iSCT.ISCT_WEEKDAY_SELECT.ON_THURSDAY_ONLY)
                {
                    ret.WeekendDays.Add(DayOfWeek.Thursday);
                }

                if ((weekend.DaysSelected & iSCT.ISCT_WEEKDAY_SELECT.ON_FRIDAY_ONLY) == iSCT.ISCT_WEEKDAY_SELECT.ON_FRIDAY_ONLY)
                {
                    ret.WeekendDays.Add(DayOfWeek.Friday);
                }

                if ((weekend.DaysSelected & iSCT.ISCT_WEEKDAY_SELECT.ON_SATURDAY_ONLY) == iSCT.ISCT_WEEKDAY_SELECT.ON_SATURDAY_ONLY)
                {
                    ret.WeekendDays.Add(DayOfWeek.Saturday);
                }

                if ((weekend.DaysSelected & iSCT.ISCT_WEEKDAY_SELECT.ON_SUNDAY_ONLY) == iSCT.ISCT_WEEKDAY_SELECT.ON_SUNDAY_ONLY)
                {
                    ret.WeekendDays.Add(DayOfWeek.Sunday);
                }

                // Weekend mode is derived from whether any day is selected, not from the agent's
                // weekend EnableState; SaveAgentSettings writes EnableState by the same rule.
                ret.WeekendModeIsEnabled = (ret.WeekendDays.Count() > 0 ? true : false);

                // Only a status of 1 counts as an available update.
                ret.SoftwareUpdateAvailable = (iSCT.AgentConnect.GetSoftwareUpdateStatus() == 1) ? true : false;

                return ret;
            }

            // return null if we aren't connected
            return null;
        }

        /// <summary>
        /// Translates an AgentSettings class into Agent Settings
        /// </summary>
        /// <param name="agentSettings">the agent settings to save</param>
        /// <returns>whether the save succeeded or not</returns>
        public bool SaveAgentSettings(AgentSettings agentSettings)
        {
            //check if disconnected. --always connect
            if (this.AlwaysConnect())
            {
                // Settings are pushed one call at a time in a fixed order, and an exception
                // partway leaves the earlier calls applied and returns false. The agent's return
                // codes are not inspected, so true means only that no call threw.
                try
                {
                    #region Save General Agent Settings
                    // set previous always update state
                    if (agentSettings.AlwaysUpdateIsEnabled)
                    {
                        iSCT.AgentConnect.isctEnable();
                    }
                    else
                    {
                        iSCT.AgentConnect.isctDisable();
                    }

                    // set Remote Wake state
                    if (agentSettings.RemoteWakeIsEnabled)
                    {
                        iSCT.AgentConnect.isctEnableRemoteWake();
                    }
                    else
                    {
                        iSCT.AgentConnect.isctDisableRemoteWake();
                    }
                    #endregion

                    #region Save Nighttime Sleep Settings
                    // set previous day sleep duration
                    iSCT.AgentConnect.isctSetDaytimeSleepDuration((uint)agentSettings.DaytimeSleepDuration * 60);

                    // set Nighttime sleep settings
                    iSCT.ISCT_NIGHTTIME_MODE_CLR nighttime = new iSCT.ISCT_NIGHTTIME_MODE_CLR();
                    nighttime.EnableState = agentSettings.NighttimeModeIsEnabled;
                    nighttime.SleepDuration = (uint)(agentSettings.NighttimeSleepDuration * 60);
                    // Converted through TotalMinutes, so a 21:00 start becomes 1260; any
                    // fractional minute is dropped by the uint cast.
                    nighttime.DuskMinutes = (uint)agentSettings.NighttimeModeStartTime.TotalMinutes;
                    nighttime.DawnMinutes = (uint)agentSettings.NighttimeModeEndTime.TotalMinutes;

                    iSCT.AgentConnect.ConfigureNighttimeMode(nighttime);
                    #endregion SaveNighttime Sleep Settings

                    #region Save Weekend Sleep Settings
                    // set Saved Weekend Settings
                    iSCT.ISCT_WEEKEND_MODE_CLR weekend = new iSCT.ISCT_WEEKEND_MODE_CLR();
                    // DaysSelected starts from a new structure's default, and each listed day ORs
                    // in its bit, so a day repeated in WeekendDays has no extra effect.
                    weekend.SleepDuration = (uint)(agentSettings.WeekendSleepDuration * 60);
                    if (agentSettings.WeekendDays.Contains(DayOfWeek.Monday))
                    {
                        weekend.DaysSelected |= iSCT.ISCT_WEEKDAY_SELECT.ON_MONDAY_ONLY;
                    }

                    if (agentSettings.WeekendDays.Contains(DayOfWeek.Tuesday))
                    {
                        weekend.DaysSelected |= iSCT.ISCT_WEEKDAY_SELECT.ON_TUESDAY_ONLY;
                    }

                    if (agentSettings.WeekendDays.Contains(DayOfWeek.Wednesday))
                    {
                        weekend.DaysSelected |= iSCT.ISCT_WEEKDAY_SELECT.ON_WEDNESDAY_ONLY;
                    }

                    if (agentSettings.WeekendDays.Contains(DayOfWeek.Thursday))
                    {
                        weekend.DaysSelected |= iSCT.ISCT_WEEKDAY_SELECT.ON_THURSDAY_ONLY;
                    }

                    if (agentSettings.WeekendDays.Contains(DayOfWeek.Friday))
                    {
                        weekend.DaysSelected |= iSCT.ISCT_WEEKDAY_SELECT.ON_FRIDAY_ONLY;
                    }

                    if (agentSettings.WeekendDays.Contains(DayOfWeek.Saturday))
                    {
                        weekend.DaysSelected |= iSCT.ISCT_WEEKDAY_SELECT.ON_SATURDAY_ONLY;
                    }

                    if (agentSettings.WeekendDays.Contains(DayOfWeek.Sunday))
                    {
                        weekend.DaysSelected |= iSCT.ISCT_WEEKDAY_SELECT.ON_SUNDAY_ONLY;
                    }

                    // Mirrors the read side: weekend mode is on exactly when at least one day is
                    // selected.
                    weekend.EnableState = (agentSettings.WeekendDays.Count() > 0 ? true : false);

                    iSCT.AgentConnect.ConfigureWeekendMode(weekend);
                    #endregion

                    return true;
                }
                catch
                {
                    // catch any possible errors that might occur
                    // return false after catch
                }
            }

            return false;
        }

        /// <summary>
        /// Restores all Agent Default Settings
        /// </summary>
        public void RestoreDefaults()
        {
            // Runs without AlwaysConnect, so the call goes to the agent whatever the connection
            // flag says.
            iSCT.AgentConnect.isctRestoreDefaults();
        }

        public bool IsEnterpriseMode()
        {
            // Only 1 counts as enterprise mode; every other value reports false.
            return (iSCT.AgentConnect.isctGetEnterpriseMode() != 1 ? false : true);
        }

        public OEMDefaultSettings GetOEMSettings()
        {
            OEMDefaultSettings oemSettings = new OEMDefaultSettings();
            // The config path is built from the application's base directory. XDocument.Load runs
            // before the try, so a missing or unreadable file throws to the caller instead of
            // yielding default settings.
            string fileName = System.AppDomain.CurrentDomain.BaseDirectory + "\\MisaVia.exe.config";
            XDocument settings = XDocument.Load(fileName);
            try
            {
                // When connected, the agent's values are used and also written into the config
                // file's add entries, so the disconnected branch below can serve the last known
                // values.
                if (this.AlwaysConnect())
                {
                    // Zero hides the update menu item; any other value shows it.
                    oemSettings.CanShowUpdateMenuItem = (iSCT.AgentConnect.isctGetCheckUpdateState() == 0 ? false : true);
                    if (oemSettings.CanShowUpdateMenuItem)
                    {
                        // Single() needs exactly one add element with this key; none or several
                        // throw. The empty catch absorbs that, leaving oemSettings with whatever
                        // was set before the failure and skipping the save.
                        settings.Descendants("add")
                                .Where(x => x.Attribute("key").Value == "UpdateMenuItem")
                                .Single()
                                .Attribute("value").Value = "True";
                    }
                    else
                    {
                        settings.Descendants("add")
                                .Where(x => x.Attribute("key").Value == "UpdateMenuItem")
                                .Single()
                                .Attribute("value").Value = "False";
                    }

                    // Each feature bit is tested separately and ORed into ISCTFeature, which
                    // starts from the default of a new OEMDefaultSettings.
                    iSCT.FeatureAvailability avail = iSCT.AgentConnect.GetFeatureAvailability();
                    if ((avail & iSCT.FeatureAvailability.PeriodicWakeFeatureAvailable) == iSCT.FeatureAvailability.PeriodicWakeFeatureAvailable)
                    {
                        oemSettings.ISCTFeature |= ISCTFeatureAvailability.PeriodicWakeFeatureAvailable;
                        settings.Descendants("add")
                               .Where(x => x.Attribute("key").Value == "PeriodicWakeFeature")
                               .Single()
                               .Attribute("value").Value = "True";
                    }
                    else
                    {
                        settings.Descendants("add")
                              .Where(x => x.Attribute("key").Value == "PeriodicWakeFeature")
                              .Single()
                              .Attribute("value").Value = "False";
                    }

                    if ((avail & iSCT.FeatureAvailability.RemoteWakeFeatureAvailable) == iSCT.FeatureAvailability.RemoteWakeFeatureAvailable)
                    {
                        oemSettings.ISCTFeature |= ISCTFeatureAvailability.RemoteWakeFeatureAvailable;
                        settings.Descendants("add")
                                .Where(x => x.Attribute("key").Value == "RemoteWakeFeature")
                                .Single()
                                .Attribute("value").Value = "True";
                    }
                    else
                    {
                        settings.Descendants("add")
                                .Where(x => x.Attribute("key").Value == "RemoteWakeFeature")
                                .Single()
                                .Attribute("value").Value = "False";
                    }
                    // Saved only after all three keys are updated, so a failed lookup leaves the
                    // file on disk unchanged.
                    settings.Save(fileName);
                }
                else
                {
                    // Disconnected path: reads back the flags last cached by a connected call.
                    // Values are compared with the exact string "True", so any other text counts
                    // as off.
                    string cachedPeriodicWakeFeature = settings.Descendants("add")
                                                               .Where(x => x.Attribute("key").Value == "PeriodicWakeFeature")
                                                               .Single()
                                                               .Attribute("value").Value;
                    string cachedRemoteWakeFeature = settings.Descendants("add")
                                                               .Where(x => x.Attribute("key").Value == "RemoteWakeFeature")
                                                               .Single()
                                                               .Attribute("value").Value;
                    string cachedUpdateMenuItem = settings.Descendants("add")
                                                               .Where(x => x.Attribute("key").Value == "UpdateMenuItem")
                                                               .Single()
                                                               .Attribute("value").Value;
                    if (cachedPeriodicWakeFeature == "True")
                    {
                        oemSettings.ISCTFeature |= ISCTFeatureAvailability.PeriodicWakeFeatureAvailable;
                    }

                    if (cachedRemoteWakeFeature == "True")
                    {
                        oemSettings.ISCTFeature |= ISCTFeatureAvailability.RemoteWakeFeatureAvailable;
                    }

                    oemSettings.CanShowUpdateMenuItem = (cachedUpdateMenuItem == "True") ? true : false;
                }
            }
            catch
            {
            }

            // May be only partly filled if an exception was swallowed above.
            return oemSettings;
        }

        public SoftwareUpdateDetails GetSoftwareUpdateDetails()
        {
            SoftwareUpdateDetails ret;
            iSCT.ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE_CLR update = new iSCT.ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE_CLR();

            // Zero means the details were obtained; otherwise null is returned, so callers must
            // handle null.
            if (iSCT.AgentConnect.GetSoftwareUpdateDetail(update) == 0)
            {
                ret = new SoftwareUpdateDetails()
                {
                    DownloadUrl = update.DownloadUrl,
                    Version = update.VersionString
                };

                return ret;
            }

            // otherwise return null
            return null;
        }

        public bool IgnoreSoftwareUpdate()
        {
            // Turns the agent's status into a bool: true only for zero.
            if (iSCT.AgentConnect.IgnoreSoftwareUpdate() != 0)
            {
                return false;
            }

            return true;
        }

        public int GetHibernateTimeoutValue()
        {
            // Same truncating division by 60 as HibernateTimeout in GetAgentSettings, so both
            // report the same value; unlike the settings methods, this one does not call
            // AlwaysConnect first.
            return (int)iSCT.AgentConnect.GetHibernateTimeoutValue() / 60;
        }

        #endregion Agent Setting Queries
    }
}
