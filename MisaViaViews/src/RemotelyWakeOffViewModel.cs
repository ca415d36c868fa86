using System;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using MisaVia.Core;
using MisaVia.Data;
using System.Windows.Forms;
using MisaVia.Localization;
using System.Diagnostics;
using System.ComponentModel;

namespace MisaVia.Views
{
    /// <summary>
    /// View's code-behind class for the RemotelyWakeOffView.
    /// Implements the ViewModel pattern for the RemotelyWakeOffView by exposing properties/commands to which the view can bind.
    /// </summary>
    public class RemotelyWakeOffViewModel : ViewModelBase
    {
        private IPresentationController controller;
        private AgentSettings agentSettings;
        private IEventAggregator eventAggregator;
        private Visibility powerChangeVisibility;
        private ISizeChangedManager sizeChangedManager;
        private ICommand learnMoreCommand;
        private ICommand appListLinkCommand;
        private Visibility remoteWakeIsCapable;
        private ICommand driverSupportLinkCommand;

        /// <summary>
        /// Initializes a new instance of the RemotelyWakeOffViewModel class
        /// </summary>
        /// <param name="controller">The instance of IPresentationController that will mediate between this ViewModel and the business layer</param>
        /// <param name="sizeChangedManager">The object that manages size changes</param>
        /// <param name="eventAggregator">The EventAggregator that will manage our events (can subscribe/publish events)</param>
        public RemotelyWakeOffViewModel(IPresentationController controller, ISizeChangedManager sizeChangedManager, IEventAggregator eventAggregator)
        {
            this.controller = controller;
            this.sizeChangedManager = sizeChangedManager;
            // The final true keeps a strong reference to the handler, so this view model stays
            // subscribed for as long as the aggregator lives.
            eventAggregator.GetEvent<ACDCPowerChangedEvent>().Subscribe(OnACDCPowerChanged, true);

            // Subscribe to Shared Context Changes
            this.agentSettings = controller.SharedContext as AgentSettings;
            // Settings changes can flip RemoteWakeIsEnabled, so the power warning is re-evaluated
            // on every shared context change.
            controller.SharedContextPropertyChanged += new PropertyChangedEventHandler(OnAgentSettingsChanged);
            SetSettingsFromRepository();

            // Sets the initial warning state from the live power line, since no power change event
            // may arrive while the view is open.
            CheckForACDCPower();
        }

        /// <summary>
        /// Update the presented data when the Shared Context changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAgentSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckForACDCPower();
        }

        /// <summary>
        /// Check for AC/DC power to see if we need to show the message "Plug into AC power to enable Remotely Wake when off"
        /// </summary>
        private void CheckForACDCPower()
        {
            if (this.agentSettings != null)
            {
                if (this.agentSettings.RemoteWakeIsEnabled)
                {
                    // Only Online hides the warning; Offline and Unknown both show it, because
                    // remote wake when off needs mains power.
                    if (SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online)
                    {
                        powerChangeVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        powerChangeVisibility = Visibility.Visible;
                    }
                }
                else
                {
                    powerChangeVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                powerChangeVisibility = Visibility.Collapsed;
            }
            // The property setter raises no notification, so the change has to be announced here
            // for the binding to update.
            FirePropertyChanged("PowerChangeVisibility");
        }

        /// <summary>
        /// Initializes the icommands that are bound to the buttons on the UI
        /// </summary>
        #region Initialize Commands
        /// <summary>
        /// Initialize Commands
        /// </summary>
        public override void InitializeICommands()
        {
            learnMoreCommand = new DelegateCommand<object>(this.OnLearnMoreCommand);
            appListLinkCommand = new DelegateCommand<object>(this.OnAppListLinkCommand);
            driverSupportLinkCommand = new DelegateCommand<object>(this.OnDriverSupportLinkCommand);
        }
        #endregion

        /// <summary>
        /// Event handler for the AC/DC Power Changed event
        /// </summary>
        /// <param name="data"></param>
        private void OnACDCPowerChanged(byte data)
        {

            if (this.agentSettings != null)
            {
                if (this.agentSettings.RemoteWakeIsEnabled)
                {
                    // A value of 0 is treated as being on mains power; any other byte shows the
                    // warning. This mirrors the Online test in CheckForACDCPower.
                    if (data == 0)
                    {
                        powerChangeVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        powerChangeVisibility = Visibility.Visible;
                    }
                }
                else
                {
                    powerChangeVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                powerChangeVisibility = Visibility.Collapsed;
            }
            // Raised even when the value did not change, so the view always picks up the result of
            // the latest event.
            FirePropertyChanged("PowerChangeVisibility");

        }

        /// <summary>
        /// Gets or sets the value of powerchangevisibility
        /// </summary>
        public Visibility PowerChangeVisibility
        {
            get { return this.powerChangeVisibility; }
            set { this.powerChangeVisibility = value; }
        }
        /// <summary>
        /// Sets the controls to the presentation from the repository.
        /// </summary>
        private void SetSettingsFromRepository()
        {
            if (this.agentSettings != null)
            {
                // Capability is read only once, at construction; later shared context changes do
                // not update it.
                RemoteWakeIsCapable = this.agentSettings.RemoteWakeIsCapable ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public ISizeChangedManager SizeChangedManager
        {
            get
            {
                return this.sizeChangedManager;
            }
        }

        public ICommand LearnMoreCommand
        {
            get
            {
                return this.learnMoreCommand;
            }
        }

        private void OnLearnMoreCommand(object o)
        {
            controller.RequestOpenWindowModal(typeof(RemotelyWakeLearnMoreWindow));
        }

        public ICommand AppListLinkCommand
        {
            get
            {
                return this.appListLinkCommand;
            }
        }

        private void OnAppListLinkCommand(object o)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example/content/compatible-apps-brief.html");
        }

        public Visibility RemoteWakeIsCapable
        {
            get
            {
                return this.remoteWakeIsCapable;
            }
            set
            {
                this.remoteWakeIsCapable = value;
                FirePropertyChanged("RemoteWakeIsCapable");
                // RemoteWakeIsNotCapable is derived from this field, so it has to be notified
                // together with it.
                FirePropertyChanged("RemoteWakeIsNotCapable");
            }
        }

        /// <summary>
        /// Returns the opposite of what RemoteWakeIsCapable is giving us... feels like a hack.
        /// </summary>
        public Visibility RemoteWakeIsNotCapable
        {
            get
            {
                // Anything other than Visible, including Hidden, counts as not capable and shows
                // the opposite panel.
                return this.remoteWakeIsCapable == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        public ICommand DriverSupportLinkCommand
        {
            get
            {
                return this.driverSupportLinkCommand;
            }
        }

        private void OnDriverSupportLinkCommand(object o)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example/support/detect");
           
        }
    }

}
