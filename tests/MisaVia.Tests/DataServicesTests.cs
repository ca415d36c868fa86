/*
 * Fills the static cycle and error lists of AgentConnect and checks what DashboardService,
 * EventHistoryDataService and GenerateLogService build from them. It then tests the CSV, file,
 * configuration and OEM helpers on their own. The constructor installs the PresentationFramework
 * shim, selects English texts so translated strings can be compared, and connects the shared
 * service. Dispose empties both lists so records never carry into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using iSCT;
using Ionic.Zip;
using MisaVia.Core;
using MisaVia.Data;
using MisaVia.Localization;
using Xunit;

namespace MisaVia.Tests
{
    /// <summary>
    /// The data services behind the dashboard, the event history and the log export, and the
    /// helpers they rest on.
    /// </summary>
    [Collection("Agent")]
    public class DataServicesTests : IDisposable
    {
        public DataServicesTests()
        {
            PresentationFrameworkShim.Install();
            TranslationManager.Instance.TranslationProvider = new TranslationProvider();
            TranslationManager.Instance.CurrentLanguage = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            AgentConnect.ServiceAvailable = true;
            AgentConnectService.Instance.AlwaysConnect();
        }

        public void Dispose()
        {
            AgentConnect.Cycles.Clear();
            AgentConnect.Errors.Clear();
        }

        /// <summary>
        /// Every field not passed stays zero; exchange fills OutlookEmailReceived.
        /// </summary>
        private static void AddCycle(long sleep, long wake, int wakeReason, long imap = 0, long pop3 = 0, long media = 0, int exchange = 0)
        {
            AgentConnect.Cycles.Add(new ISCT_CYCLE_DATA_CLR
            {
                SleepTimeStamp = sleep,
                WakeTimeStamp = wake,
                WakeReason = wakeReason,
                IMAPPacketReceived = imap,
                POP3PacketReceived = pop3,
                MediaTrafficDetected = media,
                OutlookEmailReceived = exchange
            });
        }

        private static DateTime Time(long seconds)
        {
            // new DateTime(1970, 1, 1) has an unspecified kind, which ToLocalTime treats as UTC.
            // Time(6000) is therefore 01:40 UTC shown in the machine's local zone.
            return new DateTime(1970, 1, 1).AddSeconds(seconds).ToLocalTime();
        }

        [Fact]
        public void DashboardCountsWhatWasFetchedSinceTheLastUserSleep()
        {
            // Of these four cycles only the third is expected to count. The periodic cycle at 1000
            // lies before the wake-reason-3 cycle, and the user wake at 7000 adds nothing, not
            // even its 100 IMAP bytes.
            AddCycle(1000, 2000, 1, imap: 5000);
            AddCycle(3000, 4000, (int)ISCT_WAKEUP_REASON.BMC_S3_COMPLETE);
            AddCycle(5000, 6000, 1, imap: 1000, pop3: 600, media: 2048, exchange: 2);
            AddCycle(7000, 8000, (int)ISCT_WAKEUP_REASON.USER, imap: 100);
            var dashboard = new DashboardService();

            dashboard.RefreshEventHistoryData();

            Assert.Equal(1, dashboard.Count);
            Assert.Equal(Time(6000), dashboard.WakeTime);
            Assert.Equal(Time(5000), dashboard.SleepTime);
            // E-mail bytes are IMAP plus POP3 of the counted cycle: 1000 + 600 = 1700. Media bytes
            // and the Exchange count are kept apart.
            Assert.Equal(1700m, dashboard.EmailBytes);
            Assert.Equal(2048m, dashboard.MediaBytes);
            Assert.Equal(2, dashboard.ExchangeEmail);
        }

        [Fact]
        public void EventHistoryMergesCyclesAndErrorsWithActivities()
        {
            AddCycle(1000, 2000, 1, imap: 5, media: 10);
            AddCycle(3000, 4000, (int)ISCT_WAKEUP_REASON.USER, exchange: 1);
            AgentConnect.Errors.Add(new ISCT_ERROR_DATA_CLR { ErrorTimeStamp = 2500, ErrorCode = (int)ISCT_ERROR_CODE.ISCT_ERROR_BATTERY_LOW });
            AgentConnect.Errors.Add(new ISCT_ERROR_DATA_CLR { ErrorTimeStamp = 3500, ErrorCode = (int)ISCT_ERROR_CODE.ISCT_ERROR_NO_NETWORK_CONNECTION });

            IList<EventHistoryItem> history = new EventHistoryDataService().CreateEventHistoryData();

            // Items come newest first. The battery-low error at 2500 gets no row of its own: its
            // text appears as the Information of the periodic cycle at 2000. The no-network error
            // at 3500 does become its own row, with wake code 99 and its enum name as Information.
            Assert.Equal(new[] { Time(4000), Time(3500), Time(2000) }, history.Select(e => e.WakeTime));
            Assert.Equal(new[] { 9, 99, 1 }, history.Select(e => e.WakeCode));
            // IMAP and media in one cycle give MEDIAEMAIL_UPDATED; an Exchange count alone gives
            // EXCHANGE_UPDATED.
            Assert.Equal(new[] { EventHistoryActivity.EXCHANGE_UPDATED, EventHistoryActivity.ERROR, EventHistoryActivity.MEDIAEMAIL_UPDATED }, history.Select(e => e.Activity).ToArray());
            Assert.True(history[0].IsUserInitiatedWake);
            Assert.True(history[1].IsError);
            Assert.Equal("ISCT_ERROR_NO_NETWORK_CONNECTION", history[1].Information);
            Assert.Equal("The battery was too low to wake.", history[2].Information);
            Assert.Equal("PERIODIC", history[2].WakeReason);
        }

        [Fact]
        public void EventHistoryCycleActivitiesFollowWhatWasTransferred()
        {
            // One cycle with media only, one with POP3 only, and one with nothing. The last keeps
            // WakeReason 0, a user wake, so it is user-initiated with no action taken.
            var cycles = new[] { new ISCT_CYCLE_DATA_CLR { MediaTrafficDetected = 1 }, new ISCT_CYCLE_DATA_CLR { POP3PacketReceived = 1 }, new ISCT_CYCLE_DATA_CLR() };

            IList<EventHistoryItem> items = new EventHistoryDataService().CreateEventHistoryFromCycleData(cycles);

            Assert.Equal(new[] { EventHistoryActivity.MEDIA_UPDATED, EventHistoryActivity.EMAIL_UPDATED, EventHistoryActivity.NOACTION_TAKEN }, items.Select(i => i.Activity).ToArray());
            Assert.True(items[2].IsUserInitiatedWake);
            var activityText = new ActivityToTranslationConverter();
            Assert.Equal("E-mail updated", activityText.Convert(items[1].Activity, typeof(string), null, null));
            Assert.Equal("Other e-mail updated", activityText.Convert(EventHistoryActivity.OTHER_UPDATED, typeof(string), null, null));
        }

        [Fact]
        public void GeneratedLogZipsTheCycleAndErrorCsvsIntoTheFolder()
        {
            string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string folder = temp + "-log";
            Directory.CreateDirectory(temp);
            Directory.CreateDirectory(folder);
            // Points TEMP at the fresh scratch folder, so anything the service puts in the
            // temporary folder stays inside this run.
            Environment.SetEnvironmentVariable("TEMP", temp);
            AddCycle(1000, 2000, (int)ISCT_WAKEUP_REASON.USER, imap: 12);
            AgentConnect.Errors.Add(new ISCT_ERROR_DATA_CLR { ErrorTimeStamp = 1500, ErrorCode = (int)ISCT_ERROR_CODE.ISCT_ERROR_BATTERY_LOW });

            new GenerateLogService(new DirectoryService()).ZipFilesToDirectory(folder, "ISCTLog.zip");

            using (ZipFile zip = ZipFile.Read(folder + "\\ISCTLog.zip"))
            {
                string[] cycleCsv = ReadEntry(zip, "Cycle Data [");
                string[] errorCsv = ReadEntry(zip, "Error Data [");
                // The header follows the fields' declaration order, with a name column inserted
                // after each reason code.
                Assert.Equal("SleepTimeStamp,WakeTimeStamp,WakeDuration,WakeReason,WakeReasonString,SleepReason,SleepReasonString,OutlookEmailReceived,IMAPPacketReceived,POP3PacketReceived,MediaTrafficDetected", cycleCsv[0]);
                // The row ends with WakeDuration 0, WakeReason 9 and its name, SleepReason 0 and
                // its name, Outlook 0, IMAP 12, POP3 0 and media 0. Names are quoted; numbers are
                // not.
                Assert.EndsWith(",0,9,\"USER\",0,\"BMC_O_S_EVENT\",0,12,0,0", cycleCsv[1]);
                // Timestamps are written as local DateTime text in the current culture, the same
                // conversion the Time helper makes.
                Assert.StartsWith(Time(1000).ToString() + ",", cycleCsv[1]);
                Assert.Equal("ErrorTimeStamp,ErrorCode,ErrorString", errorCsv[0]);
                Assert.EndsWith(",102,\"ISCT_ERROR_BATTERY_LOW\"", errorCsv[1]);
            }

            // A destination folder that does not exist makes the export throw rather than create
            // it.
            Assert.Throws<DirectoryNotFoundException>(() => new GenerateLogService(new DirectoryService()).ZipFilesToDirectory(folder + "-missing", "ISCTLog.zip"));
        }

        private static string[] ReadEntry(ZipFile zip, string namePart)
        {
            // Entry names continue past the bracket, so entries are matched by that fixed start.
            // Single throws if none or several match.
            ZipEntry entry = zip.Entries.Single(e => e.FileName.Contains(namePart));
            using (var reader = new StreamReader(entry.OpenReader()))
            {
                return reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        [Fact]
        public void CsvServiceInjectsNamedColumnsAfterTheirIndexAndKeepsEachValueInItsColumn()
        {
            var csv = new CSVService<ISCT_ERROR_DATA_CLR>();
            var update = new CSVService<ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE_CLR>();

            // An injected name goes after the field at its key: key 1 follows ErrorCode, and key 0
            // follows ErrorTimeStamp.
            Assert.Equal("ErrorTimeStamp,ErrorCode,ErrorString", csv.GetAllFieldNames(new ISCT_ERROR_DATA_CLR(), new Dictionary<int, string> { { 1, "ErrorString" } }));
            Assert.Equal("ErrorTimeStamp,Extra,ErrorCode", csv.GetAllFieldNames(new ISCT_ERROR_DATA_CLR(), new Dictionary<int, string> { { 0, "Extra" } }));
            // The null DownloadUrl becomes an empty field. A value holding a comma or quote is
            // wrapped in quotes, with inner quotes doubled.
            Assert.Equal(",\"2.1, \"\"beta\"\"\"", update.GetAllFieldValues(new ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE_CLR { VersionString = "2.1, \"beta\"" }, null, new Dictionary<int, KeyValuePair<string, object>>()));
        }

        [Fact]
        public void DirectoryServiceOverwritesAndDeletesEvenAMissingFile()
        {
            var files = new DirectoryService();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");

            files.CreateAndSaveFile(path, "a much longer first content");
            // A shorter second write must leave no tail of the first content.
            files.CreateAndSaveFile(path, "short");
            Assert.Equal("short", File.ReadAllText(path));
            Assert.True(files.DeleteFile(path));
            // Deleting a file that is already gone still reports true.
            Assert.True(files.DeleteFile(path));
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void ConfigurationServiceGetsAndSetsKeysAndRefusesMissingOnes()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App.config");
            var configuration = new ConfigurationService(path);

            Assert.Equal("False", configuration.GetValue("UpdateMenuItem"));
            // The file itself keeps False in its first entry, as the last assert checks, so
            // App.config stays the unchanged source the OEM test copies.
            configuration.SetValue("UpdateMenuItem", "True");
            Assert.Equal("True", configuration.GetValue("UpdateMenuItem"));
            // An unknown key and a missing file both throw InvalidOperationException; the missing
            // file throws in the constructor already.
            Assert.Throws<InvalidOperationException>(() => configuration.GetValue("NoSuchKey"));
            Assert.Throws<InvalidOperationException>(() => new ConfigurationService(path + ".missing"));
            Assert.Equal("False", XDocument.Load(path).Descendants("add").First().Attribute("value").Value);
        }

        [Theory]
        [InlineData(ISCTFeatureAvailability.Both, true, "0,0,10,90")]
        [InlineData(ISCTFeatureAvailability.Periodic, true, "0,100,10,90")]
        [InlineData(ISCTFeatureAvailability.Remote, false, "0,200,10,90")]
        [InlineData(ISCTFeatureAvailability.None, true, "0,200,10,90")]
        public void OemSettingsResolvePeriodicWakeAndMarginPerFeatureSet(ISCTFeatureAvailability features, bool periodicWake, string margin)
        {
            // Periodic wake resolves false only when remote wake alone is available. The margin's
            // second number is 0 for both features, 100 for periodic alone and 200 otherwise.
            var oem = new OEMDefaultSettings { ISCTFeature = features };

            Assert.Equal(periodicWake, oem.ResolvePeriodicWakeFeatureAvailability());
            Assert.Equal(margin, oem.ErrorMessageMargin);
        }
    }
}
