/*
 * Drives the always-update dashboard. It reads sleep and hibernate settings from the controller's
 * shared context, refreshes event-history data from the dashboard service off the UI thread, and
 * formats counts and byte totals into localized strings for the view. A refresh starts on
 * construction and again on each system-resume event, through a background task whose continuation
 * runs on the UI scheduler. A language change queues a thread-pool refresh that returns to the UI
 * through the dispatcher. Window width changes swap between the full and snap-view settings
 * buttons, and navigating here re-evaluates the hibernate warning.
 */
namespace MisaVia.Views
{
    using System.Windows;
    using System.Threading.Tasks;
    using System;
    using MisaVia.Controls;
    using MisaVia.Core;
    using MisaVia.Data;
    using MisaVia.Localization;
    using MisaVia.Views;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Regions;
    using System.Windows.Input;
    using System.Globalization;
    using System.Security;
    using System.Threading;

    public class AlwaysUpdateOnViewModel : ViewModelBase, INavigationAware
    { 
        /// <summary>
        /// Serializes UpdateDashboard calls from the constructor and from resume events, so two
        /// refreshes of the shared dashboard service do not overlap.
        /// </summary>
        private object lockObject = new object();
        private IPresentationController controller;
        private IDashboardService dashboard;
        private IDispatchService dispatchService;
        private IEventAggregator eventAggregator;
        private AgentSettings agentSettings;
        private TaskScheduler uiScheduler;
        /// <summary>
        /// Starts as default(Visibility), which is Visible, so the full-size button shows until
        /// SetButtonLocation sees a narrow width; the snap-view button starts Hidden as its
        /// counterpart.
        /// </summary>
        private Visibility changeSettingsVisibility; 
        private Visibility changeSettingsSnapViewVisibility = Visibility.Hidden;
        private ISizeChangedManager sizeChangedManager;
        /// <summary>
        /// Null until the first language change; while it is null, refreshes leave
        /// TranslationManager's current language as it is.
        /// </summary>
        private CultureInfo culture;
        private ICommand changeSettingsCommand;
        private ICommand eventHistoryCommand;        
        private string activity;
        private string lastUpdate;
        private string email;
        private string otherEmail;
        private string media;
        private EnterpriseModeVisualSettings enterpriseVisualSettings;
        private int hibernateTimeout;
        private int selectedFrequency;
        private ICommand powerOptionsLinkCommand;
    
        public AlwaysUpdateOnViewModel(
            IPresentationController controller, 
            IDashboardService dashboard,
            IEventAggregator eventAggregator,
            IDispatchService dispatchService,
            ISizeChangedManager sizeChangedManager)
        {            
            
            // Application.Current.MainWindow must already exist, because its width is read below
            // to pick the initial button layout.
            this.controller = controller;
            this.dashboard = dashboard;
            this.dispatchService = dispatchService;
            this.sizeChangedManager = sizeChangedManager;
            this.eventAggregator = eventAggregator;

            // Window Size changed event handling function
            this.sizeChangedManager.SizeChanged += new EventHandler<SizeChangedEventArgs>(this.sizeChangedManager_SizeChanged);
            // Sets the button size when the UI is instantiated here.
            SetButtonLocation(System.Windows.Application.Current.MainWindow.Width);

            // Every shared-context change re-reads the sleep and hibernate values, but no property
            // change is raised, so the hibernate warning only updates on the next OnNavigatedTo.
            controller.SharedContextPropertyChanged += (s, e) =>
            {
                this.SetSettingsFromRepository();
            };

            SetSettingsFromRepository();

            // Created after the settings are read but before the first refresh starts, because
            // UpdateDashboardUI reads IsEnterpriseMode whenever a sleep time exists.
            enterpriseVisualSettings = new EnterpriseModeVisualSettings();

            // hook up language change
            eventAggregator
                .GetEvent<LanguageChangeEvent>()
                .Subscribe(OnLanguageChangeEvent, true);

            // hook up system resume event (i.e. wake from sleep)
            eventAggregator
                .GetEvent<SystemResumeEvent>()
                .Subscribe(OnSystemResumeEvent, true);

            // Must run on the UI thread: the scheduler captures the current synchronization
            // context so the continuation can set bound properties, and
            // FromCurrentSynchronizationContext throws InvalidOperationException when there is
            // none. If UpdateDashboard throws, reading t.Result rethrows that error as an
            // AggregateException inside the continuation.
            this.uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Task.Factory.StartNew(this.UpdateDashboard)
                .ContinueWith(t => this.UpdateDashboardUI(t.Result), this.uiScheduler);
        }

        private void sizeChangedManager_SizeChanged(Object sender, SizeChangedEventArgs e)
        {
            this.SetButtonLocation(e.NewSize.Width);
        }

        /// <summary>
        /// Swaps between the full and snap-view buttons only when the width crosses
        /// ButtonTransitionWidth in the direction matching the current state. Example with a
        /// transition width of 800: 700 while the full button is Visible hides it and shows the
        /// snap button, and a later 650 changes nothing. If changeSettingsVisibility holds another
        /// value, such as Collapsed, neither branch runs.
        /// </summary>
        private void SetButtonLocation(double width)
        {
            double transitionWidth = this.sizeChangedManager.ButtonTransitionWidth;

            if (width < transitionWidth && this.changeSettingsVisibility == Visibility.Visible)
            {
                this.changeSettingsVisibility = Visibility.Hidden;
                this.changeSettingsSnapViewVisibility = Visibility.Visible;
                // Both names are raised here because the property setters only store values and
                // never notify.
                this.FirePropertyChanged("ChangeSettingsSnapViewVisibility");
                this.FirePropertyChanged("ChangeSettingsVisibility");
            }
            else if (width >= transitionWidth && this.changeSettingsVisibility == Visibility.Hidden)
            {
                this.changeSettingsVisibility = Visibility.Visible;
                this.changeSettingsSnapViewVisibility = Visibility.Hidden;
                this.FirePropertyChanged("ChangeSettingsSnapViewVisibility");
                this.FirePropertyChanged("ChangeSettingsVisibility");
            }
        }

        public Visibility ChangeSettingsSnapViewVisibility
        {
            get
            {
                return this.changeSettingsSnapViewVisibility;
            }
            set
            {
                this.changeSettingsSnapViewVisibility = value;
            }
        }
        
        public Visibility ChangeSettingsVisibility
        {
            get
            {
                return this.changeSettingsVisibility;
            }
            set
            {
                this.changeSettingsVisibility = value;
            }
        }

        /// <summary>
        /// Reads sleep duration and hibernate timeout when the shared context is an AgentSettings.
        /// Otherwise it falls back to 60 and 100, which keeps HibernateMessageVisibility Collapsed
        /// because 60 is below 100.
        /// </summary>
        private void SetSettingsFromRepository()
        {
            this.agentSettings = this.controller.SharedContext as AgentSettings;
            if (this.agentSettings != null)
            {
                hibernateTimeout = agentSettings.HibernateTimeout;                  
                selectedFrequency = agentSettings.DaytimeSleepDuration;                
            }
            else
            {
                selectedFrequency = 60;
                hibernateTimeout = 100;
            }
        }

        public ISizeChangedManager SizeChangedManager
        {
            get
            {
                return this.sizeChangedManager;
            }
        }

        /// <summary>
        /// Stores the culture and refreshes on a thread-pool thread, so the dashboard strings are
        /// rebuilt after UpdateDashboardWithLastSleepCycleAsync applies the culture to
        /// TranslationManager.
        /// </summary>
        private void OnLanguageChangeEvent(CultureInfo cultureInfo)
        {
            this.culture = cultureInfo;
            ThreadPool.QueueUserWorkItem(this.UpdateDashboardWithLastSleepCycleAsync);
        }

        /// <summary>
        /// The commands stay null until this override runs; the command properties return whatever
        /// it assigned.
        /// </summary>
        public override void InitializeICommands()
        {
            this.changeSettingsCommand = new DelegateCommand<object>(this.OnChangeSettingsCommand);
            this.eventHistoryCommand = new DelegateCommand<object>(this.OnEventHistoryCommand);
            this.powerOptionsLinkCommand = new DelegateCommand<object>(this.OnPowerOptionsLinkCommand);
        }

        /// <summary>
        /// Repeats the constructor's refresh after the system wakes, reusing the UI scheduler
        /// captured there.
        /// </summary>
        private void OnSystemResumeEvent(object o)
        {
            Task.Factory.StartNew(this.UpdateDashboard)
                .ContinueWith(t => this.UpdateDashboardUI(t.Result), this.uiScheduler);
        }

        /// <summary>
        /// Runs on a pool thread under lockObject. It applies any stored culture, reloads event
        /// history and returns the same service, so the continuation can read its totals.
        /// </summary>
        private IDashboardService UpdateDashboard()
        {
            lock (this.lockObject)
            {
                if (this.culture != null)
                {
                    TranslationManager.Instance.CurrentLanguage = this.culture;
                }

                this.dashboard.RefreshEventHistoryData();
                return this.dashboard;
            }
        }

        /// <summary>
        /// Thread-pool path used after a language change. BeginInvoke hands the refreshed service
        /// to UpdateDashboardUI on the UI thread without blocking this worker.
        /// </summary>
        private void UpdateDashboardWithLastSleepCycleAsync(object threadObject)
        {
            if (this.culture != null)
            {
                TranslationManager.Instance.CurrentLanguage = this.culture;
            }

            this.dashboard.RefreshEventHistoryData();

            this.dispatchService.Dispatcher.BeginInvoke(new Action<IDashboardService>(this.UpdateDashboardUI), this.dashboard);
        }

        /// <summary>
        /// Must run on the UI thread. It snapshots the service's counts, times and byte totals and
        /// turns them into the five display strings.
        /// </summary>
        private void UpdateDashboardUI(IDashboardService dashboard)
        {
            int eventCount          = dashboard.Count;
            DateTime? wakeTime      = dashboard.WakeTime;
            DateTime? sleepTime     = dashboard.SleepTime;
            decimal emailTotal      = dashboard.EmailBytes;
            decimal mediaTotal      = dashboard.MediaBytes;
            int    exchangeEmailCount = dashboard.ExchangeEmail;

            // Filled only when at least one event occurred: a count of 3 yields the
            // wake_events_since text with 3 and the sleep time, while 0 gives an empty value.
            this.Activity = eventCount > 0 ?
                string.Format(TranslationManager.Instance.CurrentLanguage, TranslationManager.Instance.Translate("wake_events_since"), eventCount.ToString(TranslationManager.Instance.CurrentLanguage), sleepTime.ToString()) :
                string.Empty;

            this.LastUpdate = wakeTime.HasValue ?
                wakeTime.ToString() : 
                string.Empty;

            // Without a sleep time, no transfer message is built and all three are cleared.
            if (sleepTime.HasValue)
            {
                // Show E-mail or Messages in the dashboard
                if (this.enterpriseVisualSettings.IsEnterpriseMode)
                {
                    // In enterprise mode, the Email column shows the Exchange message count
                    // instead of a byte total.
                    this.Email = string.Format(TranslationManager.Instance.CurrentLanguage,
                        TranslationManager.Instance.Translate("Exchange_email_activity2"),
                        exchangeEmailCount,
                        sleepTime.ToString());
                }
                else
                {
                    // Totals of 1024 or more are shown in KB, rounded to one decimal: 1536 becomes
                    // 1.5, and 2150 becomes 2.1 (2150 / 1024 ≈ 2.0996). Smaller totals such as
                    // 1000 are shown as raw bytes. Math.Round on decimal rounds midpoints to even.
                    if (emailTotal >= 1024)
                    {
                        this.Email = string.Format(
                            TranslationManager.Instance.CurrentLanguage,
                            TranslationManager.Instance.Translate("transferred_KB"),
                            Math.Round(emailTotal / 1024, 1).ToString(TranslationManager.Instance.CurrentLanguage),
                            sleepTime.ToString());
                    }
                    else
                    {
                        this.Email = string.Format(
                            TranslationManager.Instance.CurrentLanguage,
                            TranslationManager.Instance.Translate("transferred_b"),
                            emailTotal.ToString(TranslationManager.Instance.CurrentLanguage),
                            sleepTime.ToString());
                    }
                }
            
                // Set messages for snap view dashboard "Other" column
                if (emailTotal >= 1024)
                {
                    // OtherEmail always uses the email byte total, even in enterprise mode, with
                    // the same 1024 threshold; Media below follows the same rule with the media
                    // total.
                    this.OtherEmail = string.Format(
                        TranslationManager.Instance.CurrentLanguage,
                        TranslationManager.Instance.Translate("transferred_KB"),
                        Math.Round(emailTotal / 1024, 1).ToString(TranslationManager.Instance.CurrentLanguage),
                        sleepTime.ToString());
                }
                else
                {
                    this.OtherEmail = string.Format(
                        TranslationManager.Instance.CurrentLanguage,
                        TranslationManager.Instance.Translate("transferred_b"),
                        emailTotal.ToString(TranslationManager.Instance.CurrentLanguage),
                        sleepTime.ToString());
                }

                // Set messages for snap view dashboard "Media" column
                if (mediaTotal >= 1024)
                {
                    this.Media = string.Format(
                        TranslationManager.Instance.CurrentLanguage,
                        TranslationManager.Instance.Translate("transferred_KB"),
                        Math.Round(mediaTotal / 1024, 1).ToString(TranslationManager.Instance.CurrentLanguage),
                        sleepTime.ToString());
                }
                else
                {
                    this.Media = string.Format(
                        TranslationManager.Instance.CurrentLanguage,
                        TranslationManager.Instance.Translate("transferred_b"),
                        mediaTotal.ToString(TranslationManager.Instance.CurrentLanguage),
                        sleepTime.ToString());
                }
             }
            else
            {
                this.Email = string.Empty;
                this.OtherEmail = string.Empty;
                this.Media = string.Empty;
            }
        }
          
        public ICommand ChangeSettingsCommand
        {
            get
            {
                return this.changeSettingsCommand;
            }
        }

        /// <summary>
        /// Swaps the applications region to the options view; the options view model's DoneCommand
        /// navigates back here.
        /// </summary>
        private void OnChangeSettingsCommand(object o)
        {
            this.controller.RequestNavigate(RegionNames.AlwaysUpdateApplicationsRegion, typeof(AlwaysUpdateOptionsView).Name);
        }

        public ICommand EventHistoryCommand
        {
            get
            {
                return this.eventHistoryCommand;
            }
        }

        /// <summary>
        /// Opens EventHistoryWindow through the controller as a modal window.
        /// </summary>
        private void OnEventHistoryCommand(object o)
        {
            this.controller.RequestOpenWindowModal(typeof(EventHistoryWindow));
        }

        public string Activity
        {
            get
            {
                return this.activity;
            }

            set
            {
                // Each assignment stores the value behind a two-space prefix, formatted with the
                // current language: "x" is stored as "  x", and an empty string as two spaces.
                this.activity = string.Format(TranslationManager.Instance.CurrentLanguage, "  {0}", value); 
                this.FirePropertyChanged("Activity");
            }
        }
        
        public string LastUpdate
        {
            get
            {
                return this.lastUpdate;
            }
            
            set
            {
                this.lastUpdate = string.Format(TranslationManager.Instance.CurrentLanguage, "  {0}", value);
                this.FirePropertyChanged("LastUpdate");
            }
        }

        public string Email
        {
            get
            {
                return this.email;
            }

            set
            {
                this.email = string.Format(TranslationManager.Instance.CurrentLanguage, "  {0}", value);
                this.FirePropertyChanged("Email");
            }
        }

        public string OtherEmail
        {
            get
            {
                return this.otherEmail;
            }

            set
            {
                this.otherEmail = string.Format(TranslationManager.Instance.CurrentLanguage, "  {0}", value);
                this.FirePropertyChanged("OtherEmail");
            }
        }
           
        public string Media
        {
            get
            {
                return this.media;
            }

            set
            {
                this.media = string.Format(TranslationManager.Instance.CurrentLanguage, "  {0}", value);
                this.FirePropertyChanged("Media");
            }
        }

        /// <summary>
        /// UpdateDashboardUI dereferences this whenever a sleep time exists, so it must not be
        /// null; the setter raises no change notification.
        /// </summary>
        public EnterpriseModeVisualSettings EnterpriseVisualSettings
        {
            get
            {
                return this.enterpriseVisualSettings;
            }

            set
            {
                this.enterpriseVisualSettings = value;
            }
        }

        #region Alerts
        public string HibernateMessage
        {
            get
            {
                // string.Format with no arguments only turns doubled braces into single ones; a
                // translated text holding a placeholder such as {0} throws FormatException.
                return string.Format(TranslationManager.Instance.Translate("Hibernate_message"));
            }
        }

        /// <summary>
        /// Visible once the selected sleep duration reaches the hibernate timeout: 60 against 30
        /// shows the warning, and 15 against 30 hides it.
        /// </summary>
        public Visibility HibernateMessageVisibility
        {
            get 
            {
                if (selectedFrequency < hibernateTimeout)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public ICommand PowerOptionsLinkCommand
        {
            get
            {
                return this.powerOptionsLinkCommand;
            }
        }

        /// <summary>
        /// Starts control.exe from the Windows system directory with the powercfg.cpl argument. Any
        /// exception from Process.Start is caught and ignored, so a failed launch leaves the view
        /// unchanged.
        /// </summary>
        private void OnPowerOptionsLinkCommand(object o)
        {
            try
            {
                System.Diagnostics.Process.Start(Environment.SystemDirectory + @"\control.exe", "powercfg.cpl,,1");
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Returning true lets Prism reuse this instance whenever the region navigates to the view.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Raises the warning visibility because settings may have been re-read while the options
        /// view was showing, and SetSettingsFromRepository raises no notification itself.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            this.FirePropertyChanged("HibernateMessageVisibility");
        }
    }
}
