/*
 * Drives the singleton AgentConnectService against the static AgentConnect class. Each test sets
 * agent state through AgentConnect's static members, calls the service, and asserts on the result
 * or on what the service wrote back to the agent. That state is static and also used by
 * DataServicesTests, so both classes sit in the "Agent" xUnit collection, which keeps them from
 * running in parallel. The constructor and Dispose bracket every test with a known agent state,
 * and AlwaysConnect restores the connection an earlier test may have dropped.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using iSCT;
using MisaVia.Core;
using MisaVia.Data;
using Xunit;

namespace MisaVia.Tests
{
    /// <summary>
    /// The agent service of MisaVia.Data against the agent stand-in: units, masks, the feature
    /// cache and the unreachable agent.
    /// </summary>
    [Collection("Agent")]
    public class AgentConnectServiceTests : IDisposable
    {
        private static readonly string ConfigPath = AppDomain.CurrentDomain.BaseDirectory + "\\MisaVia.exe.config";

        /// <summary>
        /// Runs before each test. It resets the agent's settings and clears capability and
        /// availability, so remote wake and both features start off. It also reconnects the shared
        /// service.
        /// </summary>
        public AgentConnectServiceTests()
        {
            AgentConnect.isctRestoreDefaults();
            AgentConnect.Capability = FeatureCapability.None;
            AgentConnect.Availability = FeatureAvailability.None;
            AgentConnect.ServiceAvailable = true;
            AgentConnectService.Instance.AlwaysConnect();
        }

        /// <summary>
        /// Runs after each test and resets the members the constructor leaves alone. An unreachable
        /// agent, an announced update, or an enterprise or update-check state set by one test
        /// therefore never leaks into the next test of either class.
        /// </summary>
        public void Dispose()
        {
            AgentConnect.ServiceAvailable = true;
            AgentConnect.SoftwareUpdate = null;
            AgentConnect.EnterpriseMode = 0;
            AgentConnect.CheckUpdateState = 0;
        }

        [Fact]
        public void GetAgentSettingsConvertsTheAgentsUnitsAndDayMask()
        {
            AgentConnect.isctEnable();
            AgentConnect.isctEnableRemoteWake();
            AgentConnect.isctSetDaytimeSleepDuration(30 * 60);
            AgentConnect.HibernateTimeout = 60 * 60;
            // Dawn is 6:30 (390 minutes), yet the end time read back is 6:00, so only whole hours
            // survive. In the same way, 150 minutes comes back as 2 hours, not 2.5.
            AgentConnect.ConfigureNighttimeMode(new ISCT_NIGHTTIME_MODE_CLR { EnableState = true, SleepDuration = 150, DuskMinutes = 22 * 60, DawnMinutes = 6 * 60 + 30 });
            // EnableState is left false here, yet WeekendModeIsEnabled is asserted true below.
            // Weekend mode is therefore expected to follow whether any day is selected.
            AgentConnect.ConfigureWeekendMode(new ISCT_WEEKEND_MODE_CLR { SleepDuration = 240, DaysSelected = ISCT_WEEKDAY_SELECT.ON_SATURDAY_ONLY | ISCT_WEEKDAY_SELECT.ON_SUNDAY_ONLY });

            AgentSettings settings = AgentConnectService.Instance.GetAgentSettings();

            Assert.True(settings.AlwaysUpdateIsEnabled);
            Assert.Equal(30, settings.DaytimeSleepDuration);
            Assert.Equal(60, settings.HibernateTimeout);
            Assert.Equal(2, settings.NighttimeSleepDuration);
            Assert.Equal(4, settings.WeekendSleepDuration);
            Assert.True(settings.NighttimeModeIsEnabled);
            Assert.Equal(TimeSpan.FromHours(22), settings.NighttimeModeStartTime);
            Assert.Equal(TimeSpan.FromHours(6), settings.NighttimeModeEndTime);
            // The mask holds the Sunday bit 0x01 and the Saturday bit 0x40, but the list is
            // expected as Saturday, then Sunday.
            Assert.Equal(new[] { DayOfWeek.Saturday, DayOfWeek.Sunday }, settings.WeekendDays);
            Assert.True(settings.WeekendModeIsEnabled);
            // Remote wake was enabled above, but with Capability None both flags read false. An
            // enabled remote wake is reported only on capable hardware.
            Assert.False(settings.RemoteWakeIsCapable);
            Assert.False(settings.RemoteWakeIsEnabled);

            AgentConnect.Capability = FeatureCapability.RemoteWakeCapable;
            settings = AgentConnectService.Instance.GetAgentSettings();

            Assert.True(settings.RemoteWakeIsCapable);
            Assert.True(settings.RemoteWakeIsEnabled);
        }

        [Fact]
        public void GetAgentSettingsIsNullWhenTheAgentCannotBeReached()
        {
            // After disconnecting, the service has to connect again, which fails while
            // ServiceAvailable is false. Reading then returns null and saving returns false.
            AgentConnectService.Instance.DisconnectToAgent();
            AgentConnect.ServiceAvailable = false;

            Assert.Null(AgentConnectService.Instance.GetAgentSettings());
            Assert.False(AgentConnectService.Instance.SaveAgentSettings(new AgentSettings(8, 4)));
        }

        [Fact]
        public void SaveAgentSettingsWritesDaysAsAMaskAndHoursAsMinutesAndReadsBack()
        {
            AgentConnect.Capability = FeatureCapability.RemoteWakeCapable;
            // The two constructor arguments end up as the nighttime and weekend durations in
            // hours: 8 is saved as 480 minutes and 3 as 180.
            var saved = new AgentSettings(8, 3)
            {
                AlwaysUpdateIsEnabled = true,
                RemoteWakeIsEnabled = true,
                DaytimeSleepDuration = 15,
                NighttimeModeIsEnabled = true,
                NighttimeModeStartTime = TimeSpan.FromHours(23),
                NighttimeModeEndTime = TimeSpan.FromHours(7)
            };
            // Friday is added before Monday; the mask keeps no order, and reading back yields
            // Monday, then Friday.
            saved.WeekendDays.Add(DayOfWeek.Friday);
            saved.WeekendDays.Add(DayOfWeek.Monday);

            Assert.True(AgentConnectService.Instance.SaveAgentSettings(saved));

            var weekend = new ISCT_WEEKEND_MODE_CLR();
            AgentConnect.GetWeekendMode(weekend);
            var nighttime = new ISCT_NIGHTTIME_MODE_CLR();
            AgentConnect.GetNighttimeMode(nighttime);
            Assert.Equal(ISCT_WEEKDAY_SELECT.ON_MONDAY_ONLY | ISCT_WEEKDAY_SELECT.ON_FRIDAY_ONLY, weekend.DaysSelected);
            Assert.True(weekend.EnableState);
            Assert.Equal(180u, weekend.SleepDuration);
            Assert.Equal(480u, nighttime.SleepDuration);
            Assert.Equal(23u * 60, nighttime.DuskMinutes);
            Assert.Equal(15u * 60, AgentConnect.isctGetDaytimeSleepDuration());

            AgentSettings read = AgentConnectService.Instance.GetAgentSettings();
            Assert.True(read.AlwaysUpdateIsEnabled && read.RemoteWakeIsEnabled && read.NighttimeModeIsEnabled);
            Assert.Equal(15, read.DaytimeSleepDuration);
            Assert.Equal(saved.NighttimeModeEndTime, read.NighttimeModeEndTime);
            Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Friday }, read.WeekendDays);

            // Saving with no weekend day selected is expected to switch weekend mode off.
            saved.AlwaysUpdateIsEnabled = false;
            saved.WeekendDays.Clear();
            AgentConnectService.Instance.SaveAgentSettings(saved);
            read = AgentConnectService.Instance.GetAgentSettings();
            Assert.False(read.AlwaysUpdateIsEnabled);
            Assert.False(read.WeekendModeIsEnabled);
        }

        [Fact]
        public void GetOEMSettingsCachesTheAgentsFeaturesAndReadsThemBackWhenDisconnected()
        {
            // Starts each run from App.config's contents, so the values asserted below come from
            // this run's GetOEMSettings call.
            File.WriteAllText(ConfigPath, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App.config")));
            AgentConnect.Availability = FeatureAvailability.PeriodicWakeFeatureAvailable | FeatureAvailability.RemoteWakeFeatureAvailable;
            AgentConnect.CheckUpdateState = 1;

            OEMDefaultSettings connected = AgentConnectService.Instance.GetOEMSettings();

            Assert.Equal(ISCTFeatureAvailability.Both, connected.ISCTFeature);
            Assert.True(connected.CanShowUpdateMenuItem);
            Assert.Equal(new[] { "True", "True", "True" }, XDocument.Load(ConfigPath).Descendants("add").Select(a => a.Attribute("value").Value));

            AgentConnect.Availability = FeatureAvailability.RemoteWakeFeatureAvailable;
            AgentConnect.CheckUpdateState = 0;
            // This connected call refreshes the cache. Without it, the disconnected read below
            // would still return Both and show the update menu item.
            AgentConnectService.Instance.GetOEMSettings();
            AgentConnectService.Instance.DisconnectToAgent();
            AgentConnect.ServiceAvailable = false;

            OEMDefaultSettings cached = AgentConnectService.Instance.GetOEMSettings();

            Assert.Equal(ISCTFeatureAvailability.Remote, cached.ISCTFeature);
            Assert.False(cached.CanShowUpdateMenuItem);
        }

        [Fact]
        public void SoftwareUpdateDetailsAndEnterpriseModeComeFromTheAgent()
        {
            Assert.Null(AgentConnectService.Instance.GetSoftwareUpdateDetails());
            Assert.False(AgentConnectService.Instance.IgnoreSoftwareUpdate());

            AgentConnect.SoftwareUpdate = new ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE_CLR { DownloadUrl = "http://www.vendor.example/update", VersionString = "2.1" };
            SoftwareUpdateDetails update = AgentConnectService.Instance.GetSoftwareUpdateDetails();

            Assert.Equal("http://www.vendor.example/update", update.DownloadUrl);
            Assert.Equal("2.1", update.Version);
            Assert.True(AgentConnectService.Instance.GetAgentSettings().SoftwareUpdateAvailable);
            // Ignoring succeeds once and clears the announcement, so the following read returns
            // null again.
            Assert.True(AgentConnectService.Instance.IgnoreSoftwareUpdate());
            Assert.Null(AgentConnectService.Instance.GetSoftwareUpdateDetails());

            // Only an enterprise mode of 1 counts; 2 reads as false.
            AgentConnect.EnterpriseMode = 2;
            Assert.False(AgentConnectService.Instance.IsEnterpriseMode());
            AgentConnect.EnterpriseMode = 1;
            Assert.True(AgentConnectService.Instance.IsEnterpriseMode());
        }
    }
}
