/*
 * Backs the always-update options page. It maps the stored daytime sleep duration onto three radio
 * choices of 15, 30 and 60, enables each choice only when the hibernate timeout exceeds it, and
 * warns when the choice reaches that timeout. Choosing a radio writes the duration into the shared
 * AgentSettings after re-querying the timeout from AgentConnectService. Done and the customize
 * link save the settings, notify the shared context so other view models re-read them, and
 * navigate away. Width changes switch between the full and snap layouts.
 */
namespace MisaVia.Views
{
    using System.Windows;
    using MisaVia.Controls;
    using MisaVia.Core;
    using MisaVia.Data;
    using MisaVia.Localization;
    using MisaVia.Views;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Regions;
    using System;
    using System.Windows.Input;

    public class AlwaysUpdateOptionsViewModel : ViewModelBase, INavigationAware
    {
        private IPresentationController controller;
        private AgentSettings agentSettings;
        private IEventAggregator eventAggregator;
        /// <summary>
        /// Snap starts Collapsed and fullViewVisibility defaults to Visible, so the full layout
        /// shows until SetWindowSize sees a width below OptionSaveButtonTransitionWidth.
        /// </summary>
        private Visibility snapViewVisibility = Visibility.Collapsed;
        private Visibility fullViewVisibility;
        private double viewWidth;
        private double viewHeight;
        private int buttonHeight = 33;
        private string buttonPosition = "Right";
        private ISizeChangedManager sizeChangedManager;
        private ICommand doneCommand;
        private ICommand customizeSchedLink;
        /// <summary>
        /// Zero until a radio is chosen. Without stored settings, HibernateMessageVisibility
        /// compares 0 against the fallback timeout of 100 and stays Collapsed.
        /// </summary>
        private int selectedFrequency;
        private bool radio15;
        private bool radio30;
        private bool radio60;
        private ICommand powerOptionsLinkCommand;
        private int hibernateTimeout;

        public AlwaysUpdateOptionsViewModel(IPresentationController controller, ISizeChangedManager sizeChangedManager, IEventAggregator eventAggregator)
        {
            // Application.Current.MainWindow must already exist, because its width and height are
            // read to set the initial layout.
            this.controller = controller;
            this.sizeChangedManager = sizeChangedManager;
            this.eventAggregator = eventAggregator;

            // Window Size changed event handling function
            this.sizeChangedManager.SizeChanged += new EventHandler<SizeChangedEventArgs>(this.sizeChangedManager_SizeChanged);
            // Sets the button size when the UI is instantiated here.
            SetWindowSize(System.Windows.Application.Current.MainWindow.Width, System.Windows.Application.Current.MainWindow.Height);
            
            // Re-reads settings on every shared-context change, including the one this view model
            // fires itself, which re-selects the matching radio.
            controller.SharedContextPropertyChanged += (s, e) =>
            {
                SetSettingsFromRepository();                               
            };

            this.SetSettingsFromRepository();
        }

        private void sizeChangedManager_SizeChanged(Object sender, SizeChangedEventArgs e)
        {
            SetWindowSize(e.NewSize.Width, e.NewSize.Height);
        }

        /// <summary>
        /// Sets the size of the view, full or snapview
        /// </summary>
        private void SetWindowSize(double width, double height)
        {
            // The layouts swap only when the width crosses the threshold in the direction matching
            // the current state. With a threshold of 700, a width of 650 while snap is Collapsed
            // shows the snap layout, and a later 640 changes nothing.
            double transitionWidth = this.sizeChangedManager.OptionSaveButtonTransitionWidth;

            if (width < transitionWidth && this.snapViewVisibility == Visibility.Collapsed)
            {
                this.snapViewVisibility = Visibility.Visible;
                this.fullViewVisibility = Visibility.Collapsed;
                this.FirePropertyChanged("SnapViewVisibility");
                this.FirePropertyChanged("FullViewVisibility");
            }
            else if (width >= transitionWidth && this.snapViewVisibility == Visibility.Visible)
            {
                this.snapViewVisibility = Visibility.Collapsed;
                this.fullViewVisibility = Visibility.Visible;
                this.FirePropertyChanged("SnapViewVisibility");
                this.FirePropertyChanged("FullViewVisibility");
            }

            // Updated on every call, whether or not the layout switched: a width of 1024 gives
            // 924. The setter raises nothing, hence the explicit notification.
            this.ViewWidth = width - 100;
            this.FirePropertyChanged("ViewWidth");
        }

        public Visibility SnapViewVisibility
        {
            get
            {
                return this.snapViewVisibility;
            }
        }

        public Visibility FullViewVisibility
        {
            get
            {
                return this.fullViewVisibility;
            }
        }

        public int ButtonHeight
        {
            get
            {
                return this.buttonHeight;
            }
            set
            {
                this.buttonHeight = value;
            }
        }

        public string ButtonPosition
        {
            get
            {
                return this.buttonPosition;
            }
            set
            {
                this.buttonPosition = value;
            }
        }

        public double ViewWidth
        {
            get
            {
                return this.viewWidth;
            }

            set
            {
                this.viewWidth = value;
            }
        }

        public double ViewHeight
        {
            get
            {
                return this.viewHeight;
            }

            set
            {
                this.viewHeight = value;
            }
        }

        /// <summary>
        /// With settings present, the stored duration picks a radio: up to 15 selects Radio15,
        /// above 15 up to 30 selects Radio30, and anything higher selects Radio60. Because a radio
        /// setter writes its own value back and re-queries the timeout, a stored 20 becomes 30 in
        /// agentSettings. Without settings, only the timeout falls back to 100.
        /// </summary>
        private void SetSettingsFromRepository()
        {
            this.agentSettings = this.controller.SharedContext as AgentSettings;
            if (this.agentSettings != null)
            {
                hibernateTimeout = agentSettings.HibernateTimeout;
                if (this.agentSettings.DaytimeSleepDuration <= 15)
                {
                    this.Radio15 = true;
                }
                else if (this.agentSettings.DaytimeSleepDuration <= 30)
                {
                    this.Radio30 = true;
                }
                else if (this.agentSettings.DaytimeSleepDuration > 30)
                {
                    this.Radio60 = true;
                }                
            }
            else
            {
                hibernateTimeout = 100;
            }
        }

        /// <summary>
        /// The commands stay null until this override runs.
        /// </summary>
        public override void InitializeICommands()
        {
            this.doneCommand = new DelegateCommand<object>(this.OnDoneCommand);
            this.customizeSchedLink = new DelegateCommand<object>(this.OnCustomizeSchedLink);
            this.powerOptionsLinkCommand = new DelegateCommand<object>(this.OnPowerOptionsLinkCommand);
        }

        public ISizeChangedManager SizeChangedManager
        {
            get
            {
                return this.sizeChangedManager;
            }
        }

        public ICommand DoneCommand
        {
            get
            {
                return this.doneCommand;
            }
        }

        /// <summary>
        /// Re-queries the timeout, saves and fires the shared-context change before navigating, so
        /// AlwaysUpdateOnViewModel re-reads the saved values. The published ReloadPWContentEvent
        /// makes AlwaysUpdateShell reload its content. Navigation and the event happen even without
        /// settings.
        /// </summary>
        private void OnDoneCommand(object o)
        {
            if (this.agentSettings != null)
            {
                this.RequeryHibernateTimer();
                AgentConnectService.Instance.SaveAgentSettings(this.agentSettings);
                this.controller.FireSharedContextPropertyChanged();
            }

            this.controller.RequestNavigate(RegionNames.AlwaysUpdateApplicationsRegion, typeof(AlwaysUpdateOnView).Name);
            this.eventAggregator.GetEvent<ReloadPWContentEvent>().Publish(new Object());
        }

        public ICommand CustomizeSchedLink
        {
            get
            {
                return this.customizeSchedLink;
            }
        }

        /// <summary>
        /// Saves and notifies like DoneCommand but does not re-query the hibernate timeout, then
        /// swaps the whole shell region to CustomizeView.
        /// </summary>
        private void OnCustomizeSchedLink(object o)
        {
            if (this.agentSettings != null)
            {
                AgentConnectService.Instance.SaveAgentSettings(this.agentSettings);
                this.controller.FireSharedContextPropertyChanged();
            }

            this.controller.RequestNavigate(RegionNames.ShellRegion, typeof(CustomizeView).Name);
        }

        /// <summary>
        /// Each label formats the translated minutes text with its fixed value in the current
        /// language.
        /// </summary>
        public string Radio15Text
        {
            get
            {
                return string.Format(TranslationManager.Instance.CurrentLanguage, TranslationManager.Instance.Translate("minutes"), 15);
            }
        }

        public string Radio30Text
        {
            get
            {
                return string.Format(TranslationManager.Instance.CurrentLanguage, TranslationManager.Instance.Translate("minutes"), 30);
            }
        }

        public string Radio60Text
        {
            get
            {
                return string.Format(TranslationManager.Instance.CurrentLanguage, TranslationManager.Instance.Translate("minutes"), 60);
            }
        }

        public bool Radio15
        {
            get
            {
                return this.radio15;
            }
            
            set
            {
                // Setting true records 15 as the selection, refreshes the timeout, writes 15 into
                // agentSettings when present and re-evaluates the warning. Setting false only
                // stores the flag, and the other two flags are not touched here.
                this.radio15 = value;
                if (value)
                {
                    selectedFrequency = 15;

                    if (this.agentSettings != null)
                    {
                        this.RequeryHibernateTimer();
                        this.agentSettings.DaytimeSleepDuration = 15;
                    }

                    this.FirePropertyChanged("HibernateMessageVisibility");                  
                }
                this.FirePropertyChanged("Radio15");
            }
        }

        public bool Radio30
        {
            get
            {
                return this.radio30;
            }
           
            set
            {
                // Same sequence as Radio15, using 30.
                this.radio30 = value;
                if (value)
                {
                    selectedFrequency = 30;

                    if (this.agentSettings != null)
                    {
                        this.RequeryHibernateTimer();
                        this.agentSettings.DaytimeSleepDuration = 30;
                    }

                    this.FirePropertyChanged("HibernateMessageVisibility");
                }
                this.FirePropertyChanged("Radio30");
            }
        }

        public bool Radio60
        {
            get
            {
                return this.radio60;
            }
           
            set
            {
                // Same sequence as Radio15, using 60.
                this.radio60 = value;
                if (value)
                {
                    selectedFrequency = 60;

                    if (this.agentSettings != null)
                    {
                        this.RequeryHibernateTimer();
                        this.agentSettings.DaytimeSleepDuration = 60;
                    }

                    this.FirePropertyChanged("HibernateMessageVisibility");
                }
                this.FirePropertyChanged("Radio60");
            }
        }

        /// <summary>
        /// Asks AgentConnectService for the current hibernate timeout and keeps it in both
        /// agentSettings and the local field; without settings, the field keeps its previous value.
        /// </summary>
        private void RequeryHibernateTimer()
        {
            if (this.agentSettings != null)
            {
                this.agentSettings.HibernateTimeout = AgentConnectService.Instance.GetHibernateTimeoutValue();
                hibernateTimeout = agentSettings.HibernateTimeout;
            }
        }

        private void DurationSelectionController(int selectedDuration)
        {           
            if (this.agentSettings != null)
            {
                if ((this.hibernateTimeout > 30) && (this.agentSettings.DaytimeSleepDuration > 30))
                {
                    this.Radio30 = true;
                }
                else
                {
                    if ((this.hibernateTimeout > 15) && (this.agentSettings.DaytimeSleepDuration > 15))
                    {
                        this.Radio15 = true;
                    }
                    else
                    {
                        if (this.agentSettings.DaytimeSleepDuration <= 15)
                        {
                            this.Radio15 = true;
                        }
                        else if (this.agentSettings.DaytimeSleepDuration <= 30)
                        {
                            this.Radio30 = true;
                        }
                        else if (this.agentSettings.DaytimeSleepDuration > 30)
                        {
                            this.Radio60 = true;
                        }
                    }
                }                
            }
        }
        
        /// <summary>
        /// Visible once the selected duration reaches the timeout: 30 against 30 shows it, and 15
        /// against 30 hides it.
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

        public string HibernateMessage
        {
            get
            {
                return string.Format(TranslationManager.Instance.Translate("Hibernate_message"));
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
        /// Same launch as the dashboard's power-options link; any exception is caught and ignored.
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

        /// <summary>
        /// Each choice is enabled only when the timeout is strictly greater: a timeout of 30
        /// enables only Radio15, and the fallback of 100 enables all three.
        /// </summary>
        public bool Radio15IsEnabled
        {
            get
            {
                return hibernateTimeout > 15;
            }
        }
        public bool Radio30IsEnabled
        {
            get
            {
                return hibernateTimeout > 30;
            }
        }
        public bool Radio60IsEnabled
        {
            get
            {
                return hibernateTimeout > 60;
            }
        }                       

        /// <summary>
        /// Returning true lets Prism reuse this instance on each navigation to the view.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Re-queries the timeout first, then raises the properties computed from it, because their
        /// getters have no notifications of their own.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            this.RequeryHibernateTimer();
            this.FirePropertyChanged("HibernateMessageVisibility");
            this.FirePropertyChanged("Radio15IsEnabled");
            this.FirePropertyChanged("Radio30IsEnabled");
            this.FirePropertyChanged("Radio60IsEnabled");
        }     
    }
}
