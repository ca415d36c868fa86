/*
 * Builds a diagnostic log archive from cycle and error records taken from AgentConnectService. The
 * records are turned into CSV text through the CSV services and value converters, and written to
 * fixed files under the TEMP directory through the injected directory service. Those files are
 * zipped together with two agent log files when they exist, and the CSV files are then removed.
 * The CSV paths are computed once in the constructor and shared by the write, zip and delete
 * steps. ZipFilesToDirectoryWithDialog is the interactive entry point: it asks for a folder, calls
 * ZipFilesToDirectory and reports the outcome in a message box.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Data;
using System.Windows.Forms;
using System.IO;

using iSCT;
using Ionic.Zip;
using MisaVia.Core;
using MisaVia.Localization;
#endregion

namespace MisaVia.Data
{
    public class GenerateLogService : IGenerateLogService
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the GenerateLogService
        /// </summary>
        public GenerateLogService(IDirectoryService directoryService)
        {
            // One timestamp converter instance is reused for every timestamp column in both CSV
            // files.
            this.timeStampConverter = new TimestampConverter();
            this.errorDataCSVService = new CSVService<ISCT_ERROR_DATA_CLR>();
            this.cycleDataCSVService = new CSVService<ISCT_CYCLE_DATA_CLR>();
            this.directoryService = directoryService;
            // The paths must be set here because every public method reads them and nothing else
            // assigns them.
            this.SetCSVPaths();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Write the error data CSV file and save it to directory 
        /// </summary>
        public void WriteErrorDataCSVAndSaveToDirectory()
        {
            // Removes any previous copy first; File.Delete does not throw when the file is
            // missing, so a first run passes through.
            this.directoryService.DeleteFile(this.errorCSVPath);
            IDictionary<int, KeyValuePair<string, object>> columnValues;
            StringBuilder csvcontent = new StringBuilder();
            // Extra header names are keyed by integer position and handed to GetAllFieldNames
            // together with a default-constructed record, which supplies the field list for the
            // header row.
            IDictionary<int, string> columnHeaderNames = new Dictionary<int, string>();
            columnHeaderNames.Add(1, "ErrorString");
            csvcontent.AppendLine(this.errorDataCSVService.GetAllFieldNames(new ISCT_ERROR_DATA_CLR(), columnHeaderNames));

            // The header row is always written, but data rows are added only when the agent
            // connection succeeds and reports at least one error; otherwise the file holds just
            // the header. The && short-circuits, so NumberOfErrors is read only after
            // AlwaysConnect returns true.
            if ((AgentConnectService.Instance.AlwaysConnect()) && (AgentConnectService.Instance.NumberOfErrors > 0))
            {
                // Converters are matched to columns by name: ErrorTimeStamp is formatted by the
                // shared timestamp converter and the ErrorString column by ErrorReasonConverter.
                IDictionary<string, IValueConverter> specialConverters = new Dictionary<string, IValueConverter>();
                specialConverters.Add("ErrorTimeStamp", this.timeStampConverter);
                specialConverters.Add("ErrorString", new ErrorReasonConverter());

                IList<ISCT_ERROR_DATA_CLR> allErrorData = AgentConnectService.Instance.GetAllErrors();
                foreach (var errorData in allErrorData)
                {
                    // A fresh dictionary per record carries the raw ErrorCode under the
                    // ErrorString name, so each row's extra column comes from that record's own
                    // code.
                    columnValues = new Dictionary<int, KeyValuePair<string, object>>();
                    columnValues.Add(2, new KeyValuePair<string, object>("ErrorString", errorData.ErrorCode));
                    csvcontent.AppendLine(this.errorDataCSVService.GetAllFieldValues(errorData, specialConverters, columnValues));
                }
            }

            // The file is written once with the whole content, after all rows have been built.
            this.directoryService.CreateAndSaveFile(this.errorCSVPath, csvcontent.ToString());
        }

        /// <summary>
        /// Write the cycle data and save it to directory 
        /// </summary>
        public void WriteCycleDataCSVAndSaveToDirectory()
        {
            // Same delete-then-build sequence as the error CSV, here with two extra text columns
            // for the wake and sleep reasons.
            this.directoryService.DeleteFile(this.cycleCSVPath);
            IDictionary<int, KeyValuePair<string, object>> columnValues;
            StringBuilder csvcontent = new StringBuilder();
            Dictionary<int, string> columnHeaderNames = new Dictionary<int, string>();
            columnHeaderNames.Add(3, "WakeReasonString");
            columnHeaderNames.Add(4, "SleepReasonString");
            csvcontent.AppendLine(this.cycleDataCSVService.GetAllFieldNames(new ISCT_CYCLE_DATA_CLR(), columnHeaderNames));

            // As with errors, when there is no connection or there are zero cycles the file
            // contains only the header row.
            if ((AgentConnectService.Instance.AlwaysConnect()) && (AgentConnectService.Instance.NumberOfCycles > 0))
            {
                // Both timestamps share one converter, while each reason column gets its own
                // converter.
                IDictionary<string, IValueConverter> specialConverters = new Dictionary<string, IValueConverter>();
                specialConverters.Add("SleepTimeStamp", this.timeStampConverter);
                specialConverters.Add("WakeTimeStamp", this.timeStampConverter);
                specialConverters.Add("WakeReasonString", new WakeReasonConverter());
                specialConverters.Add("SleepReasonString", new SleepReasonConverter());

                IList<ISCT_CYCLE_DATA_CLR> allCycleData = AgentConnectService.Instance.GetAllCycles();
                foreach (var cycleData in allCycleData)
                {
                    // Each record supplies its numeric WakeReason and SleepReason as the values
                    // the reason converters turn into text.
                    columnValues = new Dictionary<int, KeyValuePair<string, object>>();
                    columnValues.Add(4, new KeyValuePair<string, object>("WakeReasonString", cycleData.WakeReason));
                    columnValues.Add(6, new KeyValuePair<string, object>("SleepReasonString", cycleData.SleepReason));
                    csvcontent.AppendLine(this.cycleDataCSVService.GetAllFieldValues(cycleData, specialConverters, columnValues));
                }
            }

            this.directoryService.CreateAndSaveFile(this.cycleCSVPath, csvcontent.ToString());
        }

        /// <summary>
        /// Zip the error and cycle data CSV files to disk 
        /// </summary>
        /// <param name="folderName">name of the folder to save the generated log</param>
        /// <param name="zipName">name of the generated log files</param>
        public void ZipFilesToDirectory(string folderName, string zipName)
        {
            // The archive is disposed when the block ends, including when
            // DirectoryNotFoundException is thrown from the else branch.
            using (ZipFile zip = new ZipFile())
            {
                // An empty folderName fails this check, so the Substring below never runs on an
                // empty string.
                if (Directory.Exists(folderName))
                {
                    // Ensures a trailing backslash so that folderName + zipName forms a path; for
                    // example, D:\Logs becomes D:\Logs\ and the archive is saved as D:\Logs\
                    // followed by zipName.
                    if (folderName.Substring(folderName.Length - 1, 1) != "\\")
                    {
                        folderName = folderName + "\\";
                    }
                    // Both CSV files are regenerated right before zipping, so the archive reflects
                    // the agent's data at this moment.
                    this.WriteCycleDataCSVAndSaveToDirectory();
                    this.WriteErrorDataCSVAndSaveToDirectory();

                    try
                    {
                        // Each file is added only if present, and the empty directory argument
                        // places it at the archive root rather than under its source folder path.
                        if (File.Exists(@"C:\ProgramData\Intel\iSCT\ISCTLog.txt"))
                        {
                            zip.AddFile(@"C:\ProgramData\Intel\iSCT\ISCTLog.txt", "");
                        }
                        if (File.Exists(@"C:\ProgramData\Intel\iSCT\OutlookUpdater.txt"))
                        {
                            zip.AddFile(@"C:\ProgramData\Intel\iSCT\OutlookUpdater.txt", "");
                        }
                        if (File.Exists(this.cycleCSVPath))
                        {
                            zip.AddFile(this.cycleCSVPath, "");
                        }
                        if (File.Exists(this.errorCSVPath))
                        {
                            zip.AddFile(this.errorCSVPath, "");
                        }
                        // If saving throws, the exception propagates and the two deletions below
                        // do not run, so the CSV files stay in TEMP.
                        zip.Save(folderName + zipName);
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                    // The CSV files are temporary and are removed after a successful save, while
                    // the agent log files are left in place.
                    this.directoryService.DeleteFile(this.cycleCSVPath);
                    this.directoryService.DeleteFile(this.errorCSVPath);
                }
                else
                {
                    // ZipFilesToDirectoryWithDialog catches this exception type to show a
                    // folder-specific message.
                    throw new DirectoryNotFoundException();
                }
            }
        }

        /// <summary>
        /// Generates a Log file(Zip file) at user given location
        /// </summary>
        /// <param name="zipName">name of the zip file</param>
        public void ZipFilesToDirectoryWithDialog(string zipName)
        {
            try
            {
                // RtlReading is added for right-to-left languages, so every message box shown
                // below reads in the current language's direction.
                MessageBoxOptions options = 0;
                if (TranslationManager.Instance.CurrentLanguage.TextInfo.IsRightToLeft)
                    options |= MessageBoxOptions.RtlReading;
                string folderName = string.Empty;
                FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
                folderBrowser.Description = TranslationManager.Instance.Translate("Select_Folder");
                folderBrowser.RootFolder = System.Environment.SpecialFolder.Desktop;
                // Any result other than OK, such as Cancel, skips the zip and shows no message.
                DialogResult result = folderBrowser.ShowDialog();

                if (result == DialogResult.OK)
                {
                    folderName = folderBrowser.SelectedPath;
                    try
                    {
                        this.ZipFilesToDirectory(folderName, zipName);
                        // The trailing backslash is added again here because ZipFilesToDirectory
                        // changed only its own copy of the string.
                        folderName = folderName.Substring(folderName.Length - 1, 1) == "\\" ? folderName : folderName + "\\";

                        // The translated Log_Saved text is formatted with zipName, folderName and
                        // zipName as its three arguments, in that order, using the current
                        // language's culture.
                        MessageBox.Show(
                            string.Format(
                                TranslationManager.Instance.CurrentLanguage,
                                TranslationManager.Instance.Translate("Log_Saved"),
                                zipName,
                                folderName,
                                zipName),

                            TranslationManager.Instance.Translate("Success"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1,
                            options);
                    }
                    catch (DirectoryNotFoundException)
                    {
                        // This message names the folder that was chosen.
                        MessageBox.Show(
                            string.Format(
                                TranslationManager.Instance.CurrentLanguage,
                                TranslationManager.Instance.Translate("Could_not_save_to"),
                                folderName),
                            TranslationManager.Instance.Translate("Could_not_save"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            options);
                    }
                    catch (Exception e)
                    {
                        // Other failures, including IO errors from writing the CSVs or saving the
                        // archive, are shown as their exception message.
                        MessageBox.Show(
                            e.Message,
                            TranslationManager.Instance.Translate("Error"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            options);
                    }
                }

                // Reached after every handled outcome; if ShowDialog or anything before it throws,
                // the outer catch swallows the exception silently and this line is skipped.
                folderBrowser.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets path values for the error and cycle CSV path
        /// </summary>
        private void SetCSVPaths()
        {
            // Example: with TEMP set to C:\Temp, user name u and machine name M, the cycle path
            // becomes C:\Temp\Cycle Data [u@M].csv and the error path C:\Temp\Error Data
            // [u@M].csv. If TEMP is unset, Append(null) adds nothing and the path starts with a
            // backslash.
            StringBuilder cycleCSVFile = new StringBuilder();
            cycleCSVFile.Append(Environment.GetEnvironmentVariable("TEMP"));
            cycleCSVFile.Append("\\Cycle Data [");
            cycleCSVFile.Append(Environment.UserName);
            cycleCSVFile.Append("@");
            cycleCSVFile.Append(Environment.MachineName);
            cycleCSVFile.Append("].csv");
            this.cycleCSVPath = cycleCSVFile.ToString();

            StringBuilder errorCSVFile = new StringBuilder();
            errorCSVFile.Append(Environment.GetEnvironmentVariable("TEMP"));
            errorCSVFile.Append("\\Error Data [");
            errorCSVFile.Append(Environment.UserName);
            errorCSVFile.Append("@");
            errorCSVFile.Append(Environment.MachineName);
            errorCSVFile.Append("].csv");
            this.errorCSVPath = errorCSVFile.ToString();
        }

        #endregion

        #region Properties

        private string errorCSVPath { get; set; }

        private string cycleCSVPath { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// Typed as IValueConverter so it can be placed directly into the specialConverters
        /// dictionaries.
        /// </summary>
        private IValueConverter timeStampConverter;
        private ICSVServices<ISCT_CYCLE_DATA_CLR> cycleDataCSVService;
        private ICSVServices<ISCT_ERROR_DATA_CLR> errorDataCSVService;
        /// <summary>
        /// Supplied by the constructor; every CSV write and delete in this class goes through it.
        /// </summary>
        private IDirectoryService directoryService;

        #endregion
    }
}
