using MisaVia.Core;
using MisaVia.Data;
using MisaVia.Localization;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using System;
using System.Windows;
using System.Windows.Input;
using Transitionals;
using Transitionals.Transitions;

namespace MisaVia.Views
{
    /// <summary>
    /// Keeps the Always Update slider in step with the shared agent settings, saves each change and
    /// swaps the options region to match.
    /// </summary>
    public class AlwaysUpdateShellViewModel : ViewModelBase
    {
        private IPresentationController controller;
        private AgentSettings agentSettings;
        private IEventAggregator eventAggregator;
        /// <summary>
        /// This width is used until the size manager reports its first change.
        /// </summary>
        private double viewWidth = 410;
        private ISizeChangedManager sizeChangeManager;
        private bool alwaysUpdateIsCapable = false;
        private bool alwaysUpdateSliderIsOn = false;
        private ICommand alwaysUpdateSliderCommand;
        private Transition transitionType;
        private OEMDefaultSettings oemSettings;

        public AlwaysUpdateShellViewModel(IPresentationController controller, IEventAggregator eventAggregator, ISizeChangedManager sizeChangeManager)
        {
            this.controller = controller;
            this.eventAggregator = eventAggregator;
            this.sizeChangeManager = sizeChangeManager;

            transitionType = new FadeTransition();

            sizeChangeManager.SizeChanged += sizeChangeManager_SizeChanged;

            // Subscribe to the app language change event coming from Language switch
            eventAggregator.GetEvent<MisaVia.Core.LanguageChangeEvent>().Subscribe(OnLanguageChangeEvent);

            oemSettings = controller.OEMSettings;

            // Null when the shared context is not AgentSettings; every later use checks for that
            // before touching it.
            agentSettings = controller.SharedContext as AgentSettings;

            // Re-read the slider and capability whenever the shared settings are reported as
            // changed.
            controller.SharedContextPropertyChanged += (s, e) =>
            {
                 SetSettingsFromRepository();
            };        

            // Initial sync, so the slider shows the stored state before any change event arrives.
            SetSettingsFromRepository();
        }

        private void sizeChangeManager_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // The setter below does not notify, so the change notification is raised here.
            this.viewWidth = e.NewSize.Width;
            FirePropertyChanged("ViewWidth");
        }

        //------
        // This is the real viewWidth for the viewable area for ShellRegion for this Always Update shellRegion
        public double ViewWidth
        {
            get { return viewWidth; }
            set { viewWidth = value; }  // can't bind to a set prop without a set method
        }

        //  THE "VALUE" property :
        //  When AUp and RewWake are both capable, the screen height changes
        //  For the purpose of changing the ShellRegion height, this is the value
        public double ViewHeight
        {
            get
            {
                // Example: 290 when the device has both features, 404 when it does not. The
                // Remotely Wake panel uses 200 in the same case.
                return OEMSettings.HasBothFeatures ? 290 : 404;
            }
        }

        private void SetSettingsFromRepository()
        {
            if (agentSettings != null)
            {
                // Both go through their property setters, so the bindings update.
                AlwaysUpdateSliderIsOn = agentSettings.AlwaysUpdateIsEnabled;
                AlwaysUpdateIsCapable = agentSettings.AlwaysUpdateIsCapable;
            }
        }

        public override void InitializeICommands()
        {
            // The slider command stays null until this runs.
            this.alwaysUpdateSliderCommand = new DelegateCommand<object>(OnAlwaysUpdateSliderCommand);
        }

        public ISizeChangedManager SizeChangeManager
        {
            get { return sizeChangeManager; }
        }

        public bool AlwaysUpdateIsCapable
        {
            get { return alwaysUpdateIsCapable; }
            set { alwaysUpdateIsCapable = value; FirePropertyChanged("AlwaysUpdateIsCapable"); }  // can't bind to a set prop without a set method
        }

        public bool AlwaysUpdateSliderIsOn
        {
            get { return alwaysUpdateSliderIsOn; }
            set { alwaysUpdateSliderIsOn = value; FirePropertyChanged("AlwaysUpdateSliderIsOn"); }
        }

        public ICommand AlwaysUpdateSliderCommand
        {
            get { return alwaysUpdateSliderCommand; }
        }
                
        /// <summary>
        /// The state to save comes from the bound field, not from the command parameter.
        /// </summary>
        private void OnAlwaysUpdateSliderCommand(object o)
        {
            if (alwaysUpdateSliderIsOn == true)
            {
                if (agentSettings != null)
                {
                    agentSettings.AlwaysUpdateIsEnabled = true;
                    // Save to the agent service before switching the options view.
                    AgentConnectService.Instance.SaveAgentSettings(agentSettings);
                }
                
                // Navigation happens even when no settings are held, so the view always follows
                // the slider.
                controller.RequestNavigate(RegionNames.AlwaysUpdateApplicationsRegion, typeof(AlwaysUpdateOptionsView).Name);
            }
            else
            {
                if (agentSettings != null)
                {
                    agentSettings.AlwaysUpdateIsEnabled = false;
                    AgentConnectService.Instance.SaveAgentSettings(agentSettings);
                }
         
                controller.RequestNavigate(RegionNames.AlwaysUpdateApplicationsRegion, typeof(AlwaysUpdateOffView).Name);
            }

            // Fired only on ON/OFF events
            eventAggregator.GetEvent<MisaVia.Core.ReloadPWContentEvent>().Publish(new object());
        }
        public Transition TransitionType
        {
            get { return transitionType; }
        }


        // TOOLTIPS Localization Keys
        public string SliderToolTipTurnOn
        {
            get
            {
                // The key is translated on every read, so the current language applies.
                return TranslationManager.Instance.Translate("Always_Update_Slider_TurnOn");
            }
        }

        public string SliderToolTipTurnOff
        {
            get
            {
                return TranslationManager.Instance.Translate("Always_Update_Slider_TurnOff");
            }
        }

        /// <summary>
        /// Event handler allows labels to refresh with correct language without requiring shell restart, which reconstructs the new labels.
        /// </summary>
        private void OnLanguageChangeEvent(System.Globalization.CultureInfo cInfo)
        {
            // Raising these notifications makes bindings read the getters again, which translate
            // with the new language.
            FirePropertyChanged("SliderToolTipTurnOn");
            FirePropertyChanged("SliderToolTipTurnOff");
        }

        public OEMDefaultSettings OEMSettings
        {
            get { return oemSettings; }
        }
    }
}
