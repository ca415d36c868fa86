using System;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;
using System.Windows;
using System.Windows.Data;
using MisaVia.Data;
using MisaVia.Core;
using Microsoft.Practices.Prism.Events;
using System.Timers;
using System.Threading.Tasks;
using Unity;
using System.Windows.Controls;
using MisaVia.Localization;
using System.Globalization;
using System.ComponentModel;
using Microsoft.Win32;
using System.Collections.ObjectModel;

namespace MisaVia.Views
{
    /// <summary>
    /// View's code-behind class for the EventHistoryView.
    /// Implements the ViewModel pattern for the EventHistoryView by exposing properties/commands to which the view can bind.
    /// </summary>
    public class EventHistoryViewModel : ViewModelBase
    {
        int titleFontSize = 25;
        int buttonFontSize = 18;
        private Visibility debugVisibility = Visibility.Hidden;
        //Variables
        private IEventHistoryDataService eventHistoryDataService;
        private IPresentationController controller;
        private IEventAggregator eventAggregator;
        private IGenerateLogService generateLogService;
        private IDispatchService dispatchService;
        private TaskScheduler uiScheduler;
        private Timer timer;
        private double totalScreenSize;
        private CultureInfo culture;
        private CollectionView eventHistoryData;
        private ICommand closeCommand;
        private ICommand backCommand;
        private bool canUpdateFromResume;
        private ICommand generateLogCommand;
        private double windowHeight;
        private double windowWidth;
        private HelpViewModel helpVM;
        private CommandBindingCollection commandBindings;

        /// <summary>
        /// Constructs a new instance of the EventHistoryViewModel class
        /// </summary>
        /// <param name="eventHistoryDataService">The instance of IEventHistoryDataService that will be used to pull the Event Data</param>
        /// <param name="controller">The instance of IPresentationController that will mediate between this ViewModel and the business layer</param>
        /// <param name="eventAggregator">The EventAggregator that will manage our events (can subscribe/publish events)</param>
        /// <param name="generateLogService">The instance of the IGenerateLogService, that will generate the ISCTLog as CSV for logging</param>
        /// <param name="dispatchService">The instance of the IDispatchService, that will allow us to do UI agnostic event work</param>
        public EventHistoryViewModel(IEventHistoryDataService eventHistoryDataService, IPresentationController controller, IEventAggregator eventAggregator, IGenerateLogService generateLogService, IDispatchService dispatchService, IUnityContainer container)
        {
            this.eventHistoryDataService = eventHistoryDataService;
            this.controller = controller;
            this.eventAggregator = eventAggregator;
            this.generateLogService = generateLogService;
            this.dispatchService = dispatchService;
            // This is a static system event, so the handler keeps this instance reachable for as
            // long as the subscription stays.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(OnDisplaySettingsChanged);
            SetWindowSize();
            // Resolved from the container instead of being injected, so HelpVM is null if the
            // resolved object is not a HelpViewModel.
            helpVM = container.Resolve(typeof(HelpViewModel)) as HelpViewModel;
            CreateHelpBinding();

            // The final true keeps a strong reference to the handler, so resume events keep
            // reaching this instance.
            eventAggregator.GetEvent<SystemResumeEvent>().Subscribe(OnSystemResumeEvent, true);

            //Setup a timer which will wait a small period of time before starting the AsyncTask that will Pull in Event Data. This time is to ensure the DataStore files are ready to be pulled
            timer = new Timer(1000);
            // System.Timers.Timer raises Elapsed on a thread pool thread, not the UI thread, so
            // the data is read here and the UI is updated through the dispatcher.
            timer.Elapsed += (s, e) =>
            {
                // Refreshes only while CanUpdateFromResume is true; leaving the page through Back
                // sets it to false.
                if (canUpdateFromResume == true)
                {
                    dispatchService.Dispatcher.BeginInvoke(new Action<IOrderedEnumerable<EventHistoryItem>>(UpdateEventHistoryUI), GetEventHistoryData());
                }
                // Stopping the timer makes each resume trigger a single refresh.
                timer.Stop();
            };

            //Get System UI
            uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();

            //Create a task
            Task<IOrderedEnumerable<EventHistoryItem>> t = Task<IOrderedEnumerable<EventHistoryItem>>.Factory.StartNew(() => { return GetEventHistoryData(); });
            //Setup what the task should do when it's finished
            t.ContinueWith(s => { UpdateEventHistoryUI(s.Result); }, uiScheduler);
        }

        /// <summary>
        /// Initializes the icommands that are bound to the buttons on the UI
        /// </summary>
        #region Initialize ICommands
        /// <summary>
        /// Initialize Commands
        /// </summary>
        public override void InitializeICommands()
        {
            closeCommand = new DelegateCommand<object>(this.OnCloseCommand);
            generateLogCommand = new DelegateCommand<object>(this.OnGenerateLogCommand);
            backCommand = new DelegateCommand<object>(this.OnBackCommand);
        }
        #endregion

        /// <summary>
        /// Sets the font size of the title and buttons
        /// </summary>
        /// <param name="e"></param>
        public void OnSizeChanged(SizeChangedEventArgs e)
        {
            // Height and width are added together into one size measure. For example, 1280 by 720
            // gives 2000, which selects the 27 and 20 font sizes.
            totalScreenSize = e.NewSize.Height + e.NewSize.Width;

            // Each check is an exclusive upper bound; sizes of 2720 and above fall through to 33
            // and 24.
            if (totalScreenSize < 1880)
            {
                TitleFontSize = 25;
                ButtonFontSize = 18;
                return;
            }

            if (totalScreenSize < 2160)
            {
                TitleFontSize = 27;
                ButtonFontSize = 20;
                return;
            }

            if (totalScreenSize < 2440)
            {
                TitleFontSize = 29;
                ButtonFontSize = 22;
                return;
            }

            if (totalScreenSize < 2720)
            {
                TitleFontSize = 31;
                ButtonFontSize = 23;
                return;
            }

            TitleFontSize = 33;
            ButtonFontSize = 24;

        }


        /// <summary>
        /// the font size of the title
        /// </summary>
        public int TitleFontSize
        {
            get
            {
                return this.titleFontSize;
            }
            set
            {
                this.titleFontSize = value;
                FirePropertyChanged("TitleFontSize");
            }
        }

        /// <summary>
        /// the font size of the buttons
        /// </summary>
        public int ButtonFontSize
        {
            get
            {
                return this.buttonFontSize;
            }
            set
            {
                this.buttonFontSize = value;
                FirePropertyChanged("ButtonFontSize");
            }
        }

        /// <summary>
        /// When the system wakes up, set the timer
        /// </summary>
        /// <param name="o"></param>
        private void OnSystemResumeEvent(Object o)
        {
            timer.Start();
        }

        /// <summary>
        /// Handle async ie loading the page and then the data display asynchronously 
        /// </summary>
        /// <param name="threadObject">on what thread we will be working on</param>
        private void GetEventHistoryDataAsync(Object threadObject)
        {
            //Keeps the culture working
            if (culture != null)
            {
                TranslationManager.Instance.CurrentLanguage = culture;
            }
            //Pull in Data and Update the UI
            eventHistoryData = (CollectionView)CollectionViewSource.GetDefaultView(eventHistoryDataService.CreateEventHistoryData().OrderByDescending(e => e.WakeTime));
            eventHistoryData.Refresh();
            FirePropertyChanged("EventHistoryData");
            FirePropertyChanged("NumberOfEvents");
        }

        /// <summary>
        /// Pulls in the event history data, ordered by wake time (newest first)
        /// </summary>
        private IOrderedEnumerable<EventHistoryItem> GetEventHistoryData()
        {
            //Keeps the culture working
            if (culture != null)
            {
                // Applied on the worker thread before the data is built, so any strings the
                // service localizes use the chosen language.
                TranslationManager.Instance.CurrentLanguage = culture;
            }
            //Pull in Data and Update the UI
            return eventHistoryDataService.CreateEventHistoryData().OrderByDescending(e => e.WakeTime);
        }

        /// <summary>
        /// Handle the UI Updates after the GetEventHistoryData returns
        /// </summary>
        /// <param name="eventHistory">an already time ordered list of events</param>
        private void UpdateEventHistoryUI(IOrderedEnumerable<EventHistoryItem> eventHistory)
        {
            // CollectionViewSource.GetDefaultView on an enumerable that is not a list gives a view
            // over a sorted sequence that is evaluated lazily. Refresh makes the view read it
            // again.
            eventHistoryData = (CollectionView)CollectionViewSource.GetDefaultView(eventHistory);
            eventHistoryData.Refresh();
            FirePropertyChanged("EventHistoryData");
            FirePropertyChanged("NumberOfEvents");
        }

        /// <summary>
        /// Gets or Sets the Event History Collection
        /// </summary>
        public CollectionView EventHistoryData
        {
            get { return eventHistoryData; }
            set { this.eventHistoryData = value; }
        }


        /// <summary>
        /// Gets the Close Command, which is bound to the Close button on the UI
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return this.closeCommand;
            }
        }

        private void OnCloseCommand(object o)
        {
            controller.RequestCloseWindow(typeof(EventHistoryWindow));
        }

        /// <summary>
        /// Gets the Back Command, which is bound to the Back button on the UI. Goes back to the main screen
        /// </summary>
        public ICommand BackCommand
        {
            get
            {
                return this.backCommand;
            }
        }

        private void OnBackCommand(object o)
        {
            /*we are navigating away and do not neeed live timers.*/
            this.CanUpdateFromResume = false;
            controller.RequestNavigate(RegionNames.ShellRegion, typeof(MainView).Name);
            controller.RequestNavigate(RegionNames.AlwaysUpdateApplicationsRegion, typeof(AlwaysUpdateOnView).Name);
        }

        /// <summary>
        /// Gets the Number of Events which is bound to the Count on the page.
        /// </summary>
        public string NumberOfEvents
        {
            //Made Localizable as we will concat it in the UI along with Local Numeric values ie 人・名 (people in Japanese)
            get { return eventHistoryData == null
                ? " 0"
                : string.Format(TranslationManager.Instance.CurrentLanguage, " {0}", eventHistoryData.Count.ToString(TranslationManager.Instance.CurrentLanguage)); }
        }

        /// <summary>
        /// Property to Determine if we should update from a resume event or not
        /// </summary>
        public bool CanUpdateFromResume
        {
            get { return canUpdateFromResume; }
            set { this.canUpdateFromResume = value; }
        }

        /// <summary>
        /// Indicates whether debug UI should be visible in the event history page
        /// </summary>
        public Visibility DebugVisibility
        {
            get { return debugVisibility; }
            set { this.debugVisibility = value; }
        }

        /// <summary>
        /// Gets the Generate Log Command, which is bound to the Generate Log button on the UI.
        /// </summary>
        public ICommand GenerateLogCommand
        {
            get
            {
                return this.generateLogCommand;
            }
        }

        private void OnGenerateLogCommand(object o)
        {
           // The file name is passed to the service to use with its save dialog.
           generateLogService.ZipFilesToDirectoryWithDialog("ISCTLog.zip");
        }

        /// <summary>
        /// Reset the window an size on display changed event
        /// </summary>
        /// <param name="sender">object that sent the event</param>
        /// <param name="e">arguments sent with the event</param>
        private void OnDisplaySettingsChanged(object sender, EventArgs e)
        {
            SetWindowSize();
        }

        /// <summary>
        /// Set the size of the application window
        /// </summary>
        private void SetWindowSize()
        {
            double screenHeight, screenWidth;

            screenHeight = SystemParameters.WorkArea.Height;
            screenWidth = SystemParameters.WorkArea.Width;

            // The default window is 950 by 650. Smaller work areas shrink it, but never below a
            // minimum of 500 by 600.
            this.windowHeight = 650;
            this.windowWidth = 950;

            // Work areas from 600 up to 650 tall set the height to match. Below 600 the height
            // stays at 600 and can be taller than the screen.
            if (screenHeight < 650 && screenHeight >= 600)
            {
                this.windowHeight = screenHeight;
            }
            else if (screenHeight < 600)
            {
                this.windowHeight = 600;
            }

            // The same rule applies to width, with 500 as the minimum. For example, a 480-wide
            // work area still gives a window 500 wide.
            if (screenWidth < 950 && screenWidth >= 500)
            {
                this.windowWidth = screenWidth;
            }
            else if (screenWidth < 500)
            {
                this.windowWidth = 500;
            }

            FirePropertyChanged("WindowHeight");
            FirePropertyChanged("WindowWidth");
        }

        public double WindowHeight
        {
            get { return this.windowHeight;  }
            set { this.windowHeight = value;  }
        }

        public double WindowWidth
        {
            get { return this.windowWidth; }
            set { this.windowWidth = value; }
        }

        /// <summary>
        /// Whether or not the session ID is visible
        /// </summary>
        public Visibility SessionIDVisibility
        {
            get
            {
                // Hidden unless the OEM feature flags include AccessLogging. After that, it
                // depends on whether remote wake is enabled.
                if (!controller.OEMSettings.ISCTFeature.HasFlag(ISCTFeatureAvailability.AccessLogging))
                    return Visibility.Collapsed;
                // This cast throws if SharedContext is not an AgentSettings, unlike the "as" cast
                // used elsewhere.
                if (((AgentSettings)controller.SharedContext).RemoteWakeIsEnabled == true)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// the Help ViewModle
        /// </summary>
        public HelpViewModel HelpVM
        {
            get { return this.helpVM; }
        }

        /// <summary>
        /// Whether or not we should show the "Look for App Updates" menu item in the Help menu
        /// </summary>
        public Visibility UpdateMenuItemVisibility
        {
            get
            {
                return this.controller.OEMSettings.CanShowUpdateMenuItem ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Creates the binding for the help command (F1)
        /// </summary>
        private void CreateHelpBinding()
        {
            var helpCommand = new CommandBinding(ApplicationCommands.Help, HelpExecuted, HelpCanExecute);
            // A class binding is registered for the HelpViewModel type, and it is registered again
            // every time this view model is constructed.
            CommandManager.RegisterClassCommandBinding(
                typeof(HelpViewModel),
                helpCommand);
            commandBindings = new CommandBindingCollection();
            commandBindings.Add(helpCommand);
        }

        public CommandBindingCollection CommandBindings
        {
            get { return this.commandBindings; }
        }

        public ExecutedRoutedEventHandler HelpExecuted
        {
            get
            {
                return (s, e) =>
                {
                    // F1 only publishes ShowHelpEvent; whichever component subscribes to it opens
                    // the help.
                    eventAggregator.GetEvent<ShowHelpEvent>().Publish(new Object());
                };
            }
        }

        public CanExecuteRoutedEventHandler HelpCanExecute
        {
            get
            {
                return (s, e) =>
                {
                    e.CanExecute = true;
                };
            }
        }
    }
}
