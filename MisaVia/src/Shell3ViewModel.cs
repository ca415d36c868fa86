/*
 * Provides the main window's state: its size, command bindings, the software update banner and the
 * overlay shown when the main screen cannot be enabled. The constructor takes its settings from
 * the presentation controller and subscribes to second-instance activation, language change and
 * application activation. It then computes the startup state. An update check runs at startup, on
 * each application activation and when a second instance reports an update. The check fills the
 * banner properties, which raise change notifications for the bound view. The Help routed command
 * is routed to a ShowHelpEvent on the event aggregator.
 */
using MisaVia.Core;
using MisaVia.Data;
using MisaVia.Localization;
using MisaVia.Views;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Unity;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace MisaVia
{
    /// <summary>
    /// Shell3ViewModel class
    /// </summary>
    public class Shell3ViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// The banner starts Hidden, keeping its layout space, until CheckForSoftwareUpdate finds
        /// update details.
        /// </summary>
        private Visibility softwareUpdateVisibility = System.Windows.Visibility.Hidden;
        private Visibility cultureListVisibility = System.Windows.Visibility.Collapsed;
        private string cultureFolder;
        private string helpFilePath;

        /// <summary>
        /// This is null when the controller's shared context is not an AgentSettings, and update
        /// checks then do nothing.
        /// </summary>
        private AgentSettings agentSettings;

        /// <summary>
        /// Instance of presentation controller
        /// </summary>
        private IPresentationController controller;

        /// <summary>
        /// Instance of Prism event aggregator
        /// </summary>
        private IEventAggregator eventAggregator;

        private HelpViewModel helpVM = null;

        /// <summary>
        /// OEM settings
        /// </summary>
        private OEMDefaultSettings oemSettings = null;

        /// <summary>
        /// Command for Exit menu item
        /// </summary>
        private ICommand exitCommand;

        /// <summary>
        /// Command for selected help topic menu item
        /// </summary>
        private ICommand selectedHelpCommand;

        private string softwareUpdateMessage;
        private string softwareUpdateDownloadUrl;
        private ICommand softwareUpdateCommand;
        private ICommand ignoreUpdateCommand;

        /// <summary>
        /// This is set once in SetStartupPresentation, from whether the controller can enable the
        /// main screen.
        /// </summary>
        private Visibility disabledVisiblity;
        private CommandBindingCollection commandBindings;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Class c/tor
        /// </summary>
        /// <param name="controller">Shell presentation controller</param>
        /// <param name="eventAggregator">Prism Event Aggregator</param>
        public Shell3ViewModel(IPresentationController controller, IEventAggregator eventAggregator, IUnityContainer container)
        {
            this.controller = controller;
            this.eventAggregator = eventAggregator;
            this.oemSettings = controller.OEMSettings;
            // The as-cast yields null rather than throwing for any other context type.
            this.agentSettings = controller.SharedContext as AgentSettings;
            this.helpVM = container.Resolve<HelpViewModel>();

            // The handler restores and raises the main window when another launch of the
            // application is detected.
            SingleInstance.SingleInstanceActivated += OnSingleInstanceActivated;
            TranslationManager.Instance.LanguageChanged += OnLanguageChanged;
            // Rechecks for updates each time the application gains focus, so an update found after
            // startup can still show the banner.
            Application.Current.Activated += (s, e) => { CheckForSoftwareUpdate(); };

            // The getters of HelpExecuted and HelpCanExecute build a new delegate on each access;
            // the binding captures them once here.
            CommandBinding helpBinding = new CommandBinding(ApplicationCommands.Help, HelpExecuted, HelpCanExecute);

            // The binding is registered as a class binding for this type and is also exposed
            // through CommandBindings for the view to attach.
            CommandManager.RegisterClassCommandBinding(typeof(Shell3ViewModel), helpBinding);
            commandBindings = new CommandBindingCollection();
            commandBindings.Add(helpBinding);

            // This must run after agentSettings and controller are assigned, because the update
            // check reads them.
            SetStartupPresentation();
        }

        #endregion Constructors

        #region Properties

        public HelpViewModel HelpVM
        {
            get { return this.helpVM; }
        }

        /// <summary>
        /// Single Instance Event handler.
        /// This event is raised when second instance of application is stared. 
        /// Activate first instance of application and move it to the foreground. 
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void OnSingleInstanceActivated(object sender, SingleInstanceEventArgs e)
        {
            // The update check runs only for a two-element argument list whose second entry is
            // exactly "-UpdateAvailable".
            if (e.Args.Count == 2 && e.Args[1] == "-UpdateAvailable")
            {
                CheckForSoftwareUpdate();
            }

            // A minimized window is first restored to Normal, because activating it alone would
            // leave it minimized.
            Window window = Application.Current.MainWindow;
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }

            window.Activate();
            // Setting Topmost and clearing it again lifts the window above other windows without
            // leaving it pinned on top.
            window.Topmost = true;
            window.Topmost = false;
            window.Focus();
        }

        /// <summary>
        /// Initializes commands
        /// </summary>
        public override void InitializeICommands()
        {
            this.exitCommand = new DelegateCommand<object>(OnExitCommand);
            this.softwareUpdateCommand = new DelegateCommand<object>(OnSoftwareUpdateCommand);
            this.ignoreUpdateCommand = new DelegateCommand<object>(OnIgnoreUpdateCommand);
        }

        /// <remarks/>
        public OEMDefaultSettings OEMSettings
        {
            get { return this.oemSettings; }
        }

        public double WindowHeight
        {
            // Both ISCTFeatureAvailability flags must be set for the taller layout. With only one
            // flag set, the AND yields that single flag, which is not equal to Both, so the height
            // is 550.
            get { return ((controller.OEMSettings.ISCTFeature & ISCTFeatureAvailability.Both) == ISCTFeatureAvailability.Both) ? 650 : 550; }
        }

        public double WindowWidth
        {
            get { return 900; }
        }

        public Visibility UpdateMenuItemVisibility
        {
            get
            {
                return (this.oemSettings.CanShowUpdateMenuItem) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets command for Exit menu item
        /// </summary>
        public ICommand ExitCommand
        {
            get { return this.exitCommand; }
        }

        /// <summary>
        /// Execute handler for Exit command
        /// </summary>
        /// <param name="o">command parameter</param>
        private void OnExitCommand(object o)
        {
            // Closing the application ends every window, not just this shell.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Gets command for the help menu
        /// </summary>
        public ICommand SelectedHelpCommand
        {
            get { return this.selectedHelpCommand; }
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
        }

        private void SetStartupPresentation()
        {
            // When the main screen can be enabled, the element bound to DisabledVisiblity is
            // hidden; otherwise it is shown.
            if (controller.CanEnableMainScreen())
                this.disabledVisiblity = Visibility.Hidden;
            else
                this.disabledVisiblity = Visibility.Visible;

            CheckForSoftwareUpdate();
        }

        private void CheckForSoftwareUpdate()
        {
            // Update details are requested only when the agent settings report an available
            // update. If the request returns null, the banner properties are left unchanged, so a
            // banner already shown stays visible.
            if (this.agentSettings != null && this.agentSettings.SoftwareUpdateAvailable)
            {
                var update = AgentConnectService.Instance.GetSoftwareUpdateDetails();

                if (update != null)
                {
                    SoftwareUpdateVisibility = Visibility.Visible;
                    // The message text comes from the translation resource
                    // "SoftwareUpdateMessage", formatted with the current language.
                    SoftwareUpdateMessage = string.Format(TranslationManager.Instance.CurrentLanguage, TranslationManager.Instance.Translate("SoftwareUpdateMessage"));
                    SoftwareUpdateDownloadUrl = update.DownloadUrl;
                }
            }
        }

        public Visibility SoftwareUpdateVisibility
        {
            get {
                return softwareUpdateVisibility;
            }
            set {
                softwareUpdateVisibility = value;
                // Each banner setter raises PropertyChanged with its own property name so the
                // bound view refreshes.
                FirePropertyChanged("SoftwareUpdateVisibility");
            }
        }

        public string SoftwareUpdateMessage
        {
            get {
                return softwareUpdateMessage;
            }
            set { 
                softwareUpdateMessage=value; 
                FirePropertyChanged("SoftwareUpdateMessage");
            }
        }

        public string SoftwareUpdateDownloadUrl
        {
            get {
                return softwareUpdateDownloadUrl;
            }
            set { 
                softwareUpdateDownloadUrl=value;
                FirePropertyChanged("SoftwareUpdateDownloadUrl");
            }
        }

        public ICommand SoftwareUpdateCommand
        {
            get { return softwareUpdateCommand; }
        }

        private void OnSoftwareUpdateCommand(object o)
        {
            try
            {
                // Opens the download URL found by the last successful update check through the
                // shell's default handler.
                System.Diagnostics.Process.Start(SoftwareUpdateDownloadUrl);
            }
            catch
            {
            	
            }
        }

        public ICommand IgnoreUpdateCommand
        {
            get { return ignoreUpdateCommand; }
        }

        private void OnIgnoreUpdateCommand(object o)
        {
            // The service is told to ignore this update, then the banner is hidden locally. Hidden
            // keeps its layout space, as at startup.
            AgentConnectService.Instance.IgnoreSoftwareUpdate();
            SoftwareUpdateVisibility = Visibility.Hidden;
        }

        public Visibility DisabledVisiblity 
        { 
            get
            {
                return disabledVisiblity;
            }
            set
            {
                disabledVisiblity = value;
            }
        }
        public Visibility CultureListVisibility 
        { 
            get 
            { 
                return cultureListVisibility; 
            } 
            set
            {
                cultureListVisibility = value;
            }
        }

        /// <summary>
        /// The view attaches this collection, which holds the Help binding created in the
        /// constructor.
        /// </summary>
        public CommandBindingCollection CommandBindings { get { return this.commandBindings; } }

        /// <summary>
        /// Gets the help command handler
        /// </summary>
        public ExecutedRoutedEventHandler HelpExecuted
        {
            get
            {
                return (s, e) =>
                    {
                        // The payload is an empty object; subscribers react to the event itself.
                        this.eventAggregator.GetEvent<ShowHelpEvent>().Publish(new object());
                    };
            }
        }

        public CanExecuteRoutedEventHandler HelpCanExecute
        {
            get
            {
                return (s, e) =>
                    {
                        // Help is enabled at all times, whatever the command target.
                        e.CanExecute = true;
                    };
            }
        }

        #endregion Properties
    }
}
