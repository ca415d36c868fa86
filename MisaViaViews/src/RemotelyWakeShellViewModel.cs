/*
 * Backs the remote wake shell by mirroring the enabled and capable flags of the AgentSettings held
 * as the controller's shared context, and re-reads them whenever the controller reports that
 * context changed. The slider command writes the slider state back into that same shared object,
 * saves it through AgentConnectService and raises the shared-context change, so every subscriber,
 * this one included, refreshes. Width follows the size manager, height is picked from the OEM
 * settings, and the tooltip texts are re-announced on a language change.
 */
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
    public class RemotelyWakeShellViewModel : ViewModelBase
    {
        private IPresentationController controller;
        /// <summary>
        /// Shared instance from the controller, changed in place; null when the shared context is
        /// not AgentSettings, and then all reads and writes are skipped.
        /// </summary>
        private AgentSettings agentSettings;
        /// <summary>
        /// Stays 0 until the size manager first reports a size.
        /// </summary>
        private double viewWidth;
        private ISizeChangedManager sizeChangeManager;
        private bool remoteWakeIsCapable = false;
        private bool remotelyWakeSliderIsOn = false;
        private ICommand remotelyWakeSliderCommand;
        private Transition transitionType;
        private OEMDefaultSettings oemSettings;

        public RemotelyWakeShellViewModel(IPresentationController controller, IEventAggregator eventAggregator, ISizeChangedManager sizeChangeManager)
        {
            this.controller = controller;
            this.sizeChangeManager = sizeChangeManager;

            transitionType = new FadeTransition();

            sizeChangeManager.SizeChanged += sizeChangeManager_SizeChanged;

            // Subscribe to the app language change event coming from Language switch
            eventAggregator.GetEvent<MisaVia.Core.LanguageChangeEvent>().Subscribe(OnLanguageChangeEvent, true);
         
            oemSettings = controller.OEMSettings;

            agentSettings = controller.SharedContext as AgentSettings;

            controller.SharedContextPropertyChanged += (s, e) =>
            {
                // Re-reads the flags on every shared-context change, including the one raised by
                // this view model's own slider command.
                SetSettingsFromRepository();
            };

            // Initial load, since no change event may have fired yet.
            SetSettingsFromRepository();
        }

        private void sizeChangeManager_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            this.viewWidth = e.NewSize.Width;
            FirePropertyChanged("ViewWidth");
        }

        //------
        // This is the real viewWidth for the viewable area for ShellRegion for this Remotely Wake shellRegion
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
                // Example: when the OEM settings report both features the shell region gets 200,
                // otherwise the full 404.
                return OEMSettings.HasBothFeatures ? 200 : 404;
            }
        }
                
        private void SetSettingsFromRepository()
        {
            if (agentSettings != null)
            {
                // Goes through the property setter so the slider binding is notified.
                RemotelyWakeSliderIsOn = agentSettings.RemoteWakeIsEnabled;
                RemoteWakeIsCapable = agentSettings.RemoteWakeIsCapable;
            }
        }
        
        public ISizeChangedManager SizeChangeManager
        {
            get { return sizeChangeManager; }
        }
            
        public bool RemoteWakeIsCapable
        {
            get { return remoteWakeIsCapable; }
            set { remoteWakeIsCapable = value; }  // can't bind to a set prop without a set method
        }
            
        public bool RemotelyWakeSliderIsOn
        {
            get { return remotelyWakeSliderIsOn; }
            set { remotelyWakeSliderIsOn = value; FirePropertyChanged("RemotelyWakeSliderIsOn"); }
        }
        
        public override void InitializeICommands()
        {
            // The slider command exists only after this override runs; before that
            // RemotelyWakeSliderCommand returns null.
            this.remotelyWakeSliderCommand = new DelegateCommand<object>(OnRemotelyWakeSliderCommand);
        }

        public ICommand RemotelyWakeSliderCommand
        {
            get { return remotelyWakeSliderCommand; }
        }
        
        /// <summary>
        /// Ignores its parameter and acts on the slider field, so the slider state must already be
        /// updated when the command runs; with no AgentSettings nothing is saved or announced.
        /// </summary>
        private void OnRemotelyWakeSliderCommand(object o)
        {
            if (remotelyWakeSliderIsOn == true)
            {
                if (agentSettings != null)
                {
                    agentSettings.RemoteWakeIsEnabled = true;
                    AgentConnectService.Instance.SaveAgentSettings(agentSettings);
                    // Announces the saved change so each subscriber to the shared context re-reads
                    // its flags.
                    controller.FireSharedContextPropertyChanged();
                }
            }
            else
            {
                if (agentSettings != null)
                {
                    agentSettings.RemoteWakeIsEnabled = false;
                    AgentConnectService.Instance.SaveAgentSettings(agentSettings);
                    controller.FireSharedContextPropertyChanged();
                }
            }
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
                // Translated on every read, so a re-read after a language switch returns the new
                // text.
                return TranslationManager.Instance.Translate("Remote_Wake_Slider_TurnOn");
            }
        }

        public string SliderToolTipTurnOff
        {
            get
            {
                return TranslationManager.Instance.Translate("Remote_Wake_Slider_TurnOff");
            }
        }

        /// <summary>
        /// Event handler allows labels to refresh with correct language without requiring shell restart, which reconstructs the new labels.
        /// </summary>
        private void OnLanguageChangeEvent(System.Globalization.CultureInfo cInfo)
        {
            // Raising these makes bindings re-read the tooltip getters; the culture argument
            // itself is not used.
            FirePropertyChanged("SliderToolTipTurnOn");
            FirePropertyChanged("SliderToolTipTurnOff");
        }
        public OEMDefaultSettings OEMSettings
        {
            get { return oemSettings; }
        }
    }
}
