/*
 * Drives the main window. It sets layout sizes from size-change notifications and offers exit,
 * help-menu, event-history and software-update commands. When a second launch activates the
 * running instance, it brings the window forward. The help culture folder is resolved at
 * construction and again on each language change. The update banner is rechecked at startup, on
 * every application activation, and when a second launch passes "-UpdateAvailable". The
 * constructor also registers a Help command binding and exposes it through CommandBindings; the
 * other commands stay null until InitializeICommands runs.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using MisaVia.Core;
using MisaVia.Localization;
using MisaVia.Data;
using Microsoft.Practices.Prism.Commands;
using System.Diagnostics;
using Microsoft.Win32;
using System.Globalization;

namespace MisaVia.Views
{
    public class MainViewModel : ViewModelBase
    {
        private string cultureFolder;
        private string helpFilePath;
        private double totalScreenArea;
        private AgentSettings agentSettings;
        private IPresentationController controller;
        private double viewWidth;   
        /// <summary>
        /// A string so the view can receive either a pixel count or "*" for star sizing.
        /// </summary>
        private string viewHeight;
        private double errorMsgWidth;
        private double errorContainerWidth;
        private OEMDefaultSettings oemSettings;
        


        private ICommand exitCommand;
        private ICommand selectedHelpCommand;
        private ICommand eventHistoryCommand;
        private ISizeChangedManager sizeChangedManager;

        private String softwareUpdateDownloadUrl;
        private ICommand softwareUpdateCommand;
        /// <summary>
        /// Stays hidden until CheckForSoftwareUpdate gets update details, and returns to hidden
        /// only through IgnoreUpdateCommand.
        /// </summary>
        private Visibility softwareUpdateVisibility = Visibility.Hidden;
        private ICommand ignoreUpdateCommand;

        /// <summary>
        /// Set once in SetStartupPresentation: Visible when the controller will not enable the main
        /// screen.
        /// </summary>
        private Visibility disabledVisiblity;

    
        private Visibility cultureListVisibility = Visibility.Collapsed;

        public MainViewModel(IPresentationController controller, ISizeChangedManager sizeChangedManager)
        {
            this.controller = controller;
            this.sizeChangedManager = sizeChangedManager;
            sizeChangedManager.SizeChanged += OnSizeChanged;

            oemSettings = controller.OEMSettings;
            // The as cast yields null when the shared context is not AgentSettings, and then every
            // update check does nothing.
            agentSettings = controller.SharedContext as AgentSettings;
            SingleInstance.SingleInstanceActivated += OnSingleInstanceActivated;
            TranslationManager.Instance.LanguageChanged +=OnLanguageChanged;
            // Each time the application is activated, it queries the update state again, so the
            // banner can appear after the agent reports an update while the window was in the
            // background.
            Application.Current.Activated += (s,e) => CheckForSoftwareUpdate();

            //Get resource file path based on current selected language
            GetLocaleFolderName();

            // Register for global Help commands
            CommandBinding helpBinding = new CommandBinding(ApplicationCommands.Help, HelpExecuted, HelpCanExecute);
            // The same binding instance is stored in CommandBindings so a view can attach it and
            // route Help (F1 by default) to ShowHelp; HelpCanExecute always allows it.
            CommandManager.RegisterClassCommandBinding(typeof(MainViewModel), helpBinding);
            this.commandBindings = new CommandBindingCollection();
            commandBindings.Add(helpBinding);

            // Runs last because it reads controller and agentSettings, which are assigned above.
            SetStartupPresentation();           
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {  
            // Keeps a 100-unit margin, so a new width of 900 gives 800.
            viewWidth = e.NewSize.Width - 100;
            // When both features are present, the height is star-sized. Otherwise it is the new
            // height minus 196, so 620 gives "424".
            viewHeight = oemSettings.HasBothFeatures ? "*" : (e.NewSize.Height - 196).ToString();
            
            // Above 940 wide the error area stays fixed at 870 and 770. Below that it follows the
            // width, so 900 wide gives 830 and 730, and 940 gives 870 and 770, which meets the
            // fixed values.
            if (e.NewSize.Width > 940)
            {
                errorContainerWidth = 870;
                errorMsgWidth = 770;
            }
            else
            {
                errorContainerWidth = e.NewSize.Width - 70;
                errorMsgWidth = e.NewSize.Width - 170;
            }

            // The setters do not notify, so these explicit calls are what update the bound layout
            // values.
            FirePropertyChanged("ViewWidth");
            FirePropertyChanged("ViewHeight");
            FirePropertyChanged("ErrorContainerWidth");
            FirePropertyChanged("ErrorMesgWidth");
        }

        public double ViewWidth
        {
            get { return viewWidth; }
            set { viewWidth = value; }
        }

        public String ViewHeight
        {
            get { return viewHeight; }
            set { viewHeight = value; }
        }

        public double ErrorMesgWidth
        {
            get { return errorMsgWidth; }
            set { errorMsgWidth = value; }
        }

        public double ErrorContainerWidth
        {
            get { return errorContainerWidth; }
            set { errorContainerWidth = value; }
        }

        private void OnSingleInstanceActivated(object sender, SingleInstanceEventArgs e)
        {
            // Only exactly two arguments with the second one "-UpdateAvailable" trigger an update
            // recheck; every activation still brings the window forward.
            if (e.Args.Count == 2 && e.Args[1] == "-UpdateAvailable")
            {
                CheckForSoftwareUpdate();
            }

            //Brings window to top via dummy setting of Topmost
            var window = Application.Current.MainWindow;
            // The window is restored first so that activating and focusing act on a visible window
            // rather than a minimized one.
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }
            window.Activate();
            // Setting Topmost on and then off raises the window above others without leaving it
            // always on top.
            window.Topmost = true;
            window.Topmost = false;
            window.Focus();
        }

        public override void InitializeICommands()
        {
            exitCommand = new DelegateCommand<object>(OnExitCommand);
            selectedHelpCommand = new DelegateCommand<int?>(OnSelectedHelpCommand);
            eventHistoryCommand = new DelegateCommand<object>(OnEventHistoryCommand);
            softwareUpdateCommand = new DelegateCommand<object>(OnSoftwareUpdateCommand);
            ignoreUpdateCommand = new DelegateCommand<object>(OnIgnoreUpdateCommand);
        }

        public OEMDefaultSettings OEMSettings
        {
            get
            {
                return oemSettings;
            }
        }

        public double WindowHeight
        {
            get
            {
                // HasFlag is true only when every bit of Both is set; those configurations get a
                // height of 620 and all others 520.
                return controller.OEMSettings.ISCTFeature.HasFlag(ISCTFeatureAvailability.Both) ? 620 : 520;
            }           
        }

        public double WindowWidth
        {
            get
            {
                return 900;
            }           
        }

        public Visibility UpdateMenuItemVisibility
        {
            get
            {
                return oemSettings.CanShowUpdateMenuItem ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public ICommand ExitCommand
        {
            get
            {
                return exitCommand;
            }
        }

        private void OnExitCommand(object o)
        {
            Application.Current.Shutdown();
        }
 
        public ICommand SelectedHelpCommand
        {
            get
            {
                return selectedHelpCommand;
            }
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            GetLocaleFolderName();
        }

        /// <summary>
        /// Chinese cultures map by parent name to zh-Hans, which is also the default, or to
        /// zh-Hant. Other cultures try the full name under the startup directory, then the
        /// two-letter language. It runs again on every language change, so help follows the current
        /// language.
        /// </summary>
        private void GetLocaleFolderName()
        {
            CultureInfo info = TranslationManager.Instance.CurrentLanguage;
            cultureFolder = info.ToString();
                     
            //For Simplified Chinese & Traditional Chinese we use zh-Hans and zh-Hant folders respectively.

            if (info.TwoLetterISOLanguageName.Equals("zh"))
            {
                switch (info.Parent.ToString())
                {
                    case "zh-CHS":
                        cultureFolder = "zh-Hans";
                        break;
                    case "zh-CHT":
                        cultureFolder = "zh-Hant";
                        break;
                    default:
                        cultureFolder = "zh-Hans";
                        break;
                }
            }
            else if (!Directory.Exists(System.Windows.Forms.Application.StartupPath + @"\" + cultureFolder))
            {
                //Check for neutral culture directory
                cultureFolder = info.TwoLetterISOLanguageName;
            }



            // This fallback also applies to the Chinese branch, so a missing zh-Hant folder
            // becomes "en".
            if (!Directory.Exists(System.Windows.Forms.Application.StartupPath + @"\" + cultureFolder))
            {
                cultureFolder = "en";
            }

        }


        /// <summary>
        /// Indexes 0 to 3 open help, the translated support target, the update download page or the
        /// modal About window; null and any other value do nothing.
        /// </summary>
        private void OnSelectedHelpCommand(int? selectedIndex)
        {
            switch (selectedIndex)
            {
                case 0:// User's Guide                
                    ShowHelp();
                    break;
                case 1: //Support
                    Process.Start(TranslationManager.Instance.Translate("Page_Support"));
                    break;
                case 2://Check for updates
                    Process.Start("http://downloadcenter.vendor.example/SearchResult.aspx?lang=eng&Product=Smart+Connect+Technology");
                    break;
                case 3: //About              
                    controller.RequestOpenWindowModal(typeof(AboutWindow));
                    break;
                default:
                    break;
            }
        }

        private void ShowHelp()
        {

            // Checked again at call time; if the folder is gone, an error box appears before the
            // English help opens.
            if (Directory.Exists(System.Windows.Forms.Application.StartupPath + @"\" + cultureFolder))
            {
                helpFilePath = System.Windows.Forms.Application.StartupPath + @"\" + cultureFolder + @"\iSCTHelp.chm";
                System.Windows.Forms.Help.ShowHelp(null, helpFilePath);
            }
            else
            {
                MessageBoxOptions opt = MessageBoxOptions.None;
                if (TranslationManager.Instance.CurrentLanguage.TextInfo.IsRightToLeft)
                    opt |= MessageBoxOptions.RtlReading;

                // The template gets the startup path as {0} and the chosen folder as {1};
                // right-to-left languages get right-to-left reading order.
                MessageBox.Show(string.Format(TranslationManager.Instance.Translate("Help_file_error"), System.Windows.Forms.Application.StartupPath, cultureFolder), TranslationManager.Instance.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None, opt);
                //Show help in English
                System.Windows.Forms.Help.ShowHelp(null, System.Windows.Forms.Application.StartupPath + @"\en\iSCTHelp.chm");
            }
        }   
   
        public ICommand EventHistoryCommand
        {
            get
            {
                return eventHistoryCommand;
            }
        }

        private void OnEventHistoryCommand(object o)
        {
            this.controller.RequestOpenWindowModal(typeof(EventHistoryWindow));            
        }


        public ISizeChangedManager SizeChangedManager
        {
            get
            {
                return this.sizeChangedManager;
            }
        }

        public string UpdateStringWidth
        {
            get
            {
                // Uses the parent culture's two-letter name, so ru-RU and ru both give "ru".
                // Listed languages get "Auto" width; all others get the manager's width as text.
                string lang = TranslationManager.Instance.CurrentLanguage.Parent.TwoLetterISOLanguageName;
                
                switch(lang)
                {
                    case "ar":
                    case "et":
                    case "he":
                    case "hu":
                    case "lt":
                    case "lv":
                    case "ru":
                    case "sl":
                    case "sr":
                    case "th":
                    case "tr":
                    case "zh":
                        return "Auto";
                    default:
                        return sizeChangedManager.UpdateStringWidth.ToString();
                }
            }
        }

        private void SetStartupPresentation()
        {
            // Evaluated once at startup, unlike EventHistoryIsEnabled, which asks the controller
            // on every read.
            if (controller.CanEnableMainScreen())                
                disabledVisiblity = Visibility.Hidden;
            else
                disabledVisiblity = Visibility.Visible;


            CheckForSoftwareUpdate();
        }

        private void CheckForSoftwareUpdate()
        {
            // Needs both the agent's flag and non-null details from the service; this method only
            // ever shows the banner and sets the URL, it never hides it.
            if (agentSettings != null && agentSettings.SoftwareUpdateAvailable)
            {
                SoftwareUpdateDetails details = AgentConnectService.Instance.GetSoftwareUpdateDetails();
                if (details != null)
                {
                    SoftwareUpdateVisibility = Visibility.Visible;
                    SoftwareUpdateDownloadUrl = details.DownloadUrl;
                }
            }
        }

        public Visibility SoftwareUpdateVisibility
        {
            get { return softwareUpdateVisibility; }
            set
            {
                softwareUpdateVisibility = value;
                FirePropertyChanged("SoftwareUpdateVisibility");
            }
        }

        public String SoftwareUpdateDownloadUrl
        {
            get { return softwareUpdateDownloadUrl; }
            set
            {
                softwareUpdateDownloadUrl = value;
                FirePropertyChanged("SoftwareUpdateDownloadUrl");
            }
        }

        public ICommand SoftwareUpdateCommand
        {
            get
            {
                return softwareUpdateCommand;
            }
        }

        /// <summary>
        /// Any exception from Process.Start, for example when no download URL has been set yet, is
        /// swallowed so the command does not fail in the UI.
        /// </summary>
        private void OnSoftwareUpdateCommand(object o)
        {
            try
            {
                Process.Start(SoftwareUpdateDownloadUrl);
            }
            catch
            {
            }
        }

        public ICommand IgnoreUpdateCommand
        {
            get
            {
                return ignoreUpdateCommand;
            }
        }

        private void OnIgnoreUpdateCommand(object o)
        {
            // The agent is told to ignore the update before the banner is hidden; if the agent
            // still reports an update, a later check shows the banner again.
            AgentConnectService.Instance.IgnoreSoftwareUpdate();
            SoftwareUpdateVisibility = Visibility.Hidden;
        }

        public Visibility DisabledVisiblity
        {
            // The setter raises no notification, so the value is only picked up when the view
            // first reads it.
            get { return disabledVisiblity; }
            set { disabledVisiblity = value; }
        }

        public int ImageOrientation
        {
            get
            {
                // -1 mirrors the image horizontally only when the translated FlowDirection text is
                // exactly "RightToLeft".
                return TranslationManager.Instance.Translate("FlowDirection") == "RightToLeft" ? -1 : 1;
            }
        }

        public Visibility CultureListVisibility
        {
            get
            {
                return this.cultureListVisibility;
            }

            // No change notification, so a new value reaches the view only if the view reads it
            // again.
            set
            {
                this.cultureListVisibility = value;
            }
        }

        public bool EventHistoryIsEnabled
        {
            get
            {
               // Asks the controller on every read, so the result can change during the window's
               // lifetime.
               return controller.CanEnableMainScreen() ;
            }
        }

        private CommandBindingCollection commandBindings;
        public CommandBindingCollection CommandBindings
        {
            get { return commandBindings; }
        }

        public ExecutedRoutedEventHandler HelpExecuted
        {
            get
            {
                // Each read returns a new delegate, and each of them opens help for the current
                // culture folder.
                return (s,e) => ShowHelp();
            }
        }

        public CanExecuteRoutedEventHandler HelpCanExecute
        {
            get
            {
                // Help can always execute.
                return (s,e) => e.CanExecute = true;
            }
        }

    }
}
