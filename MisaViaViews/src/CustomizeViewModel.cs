using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MisaVia.Core;
using MisaVia.Data;
using Microsoft.Practices.Prism.Commands;

namespace MisaVia.Views
{
    /// <summary>
    /// Schedule screen: the daytime wake interval and the nighttime hours, edited in the shared
    /// agent settings and saved by Done, which returns to the main view.
    /// </summary>
    public class CustomizeViewModel : ViewModelBase
    {
        private static readonly int[] frequencies = { 15, 30, 60 };
        private IPresentationController controller;
        private ICommand doneCommand;

        public CustomizeViewModel(IPresentationController controller)
        {
            this.controller = controller;

            // Settings saved on another screen are read again by every binding of this screen.
            controller.SharedContextPropertyChanged += (s, e) => this.FirePropertyChanged(string.Empty);
        }

        public override void InitializeICommands()
        {
            this.doneCommand = new DelegateCommand<object>(this.OnDoneCommand);
        }

        /// <summary>
        /// Null when the agent could not be reached; the screen then shows defaults and saves
        /// nothing.
        /// </summary>
        private AgentSettings Settings
        {
            get { return this.controller.SharedContext as AgentSettings; }
        }

        /// <summary>
        /// The intervals the options screen offers, in minutes.
        /// </summary>
        public IEnumerable<int> Frequencies
        {
            get { return frequencies; }
        }

        public IEnumerable<int> Hours
        {
            get { return Enumerable.Range(0, 24); }
        }

        public int DaytimeSleepDuration
        {
            get { return this.Settings != null ? this.Settings.DaytimeSleepDuration : 0; }
            set
            {
                if (this.Settings != null)
                {
                    this.Settings.DaytimeSleepDuration = value;
                }
            }
        }

        public bool NighttimeModeIsEnabled
        {
            get { return this.Settings != null && this.Settings.NighttimeModeIsEnabled; }
            set
            {
                if (this.Settings != null)
                {
                    this.Settings.NighttimeModeIsEnabled = value;
                }

                this.FirePropertyChanged("NighttimeModeIsEnabled");
            }
        }

        public int NighttimeStartHour
        {
            get { return this.Settings != null ? this.Settings.NighttimeModeStartTime.Hours : 0; }
            set
            {
                if (this.Settings != null)
                {
                    this.Settings.NighttimeModeStartTime = TimeSpan.FromHours(value);
                }
            }
        }

        public int NighttimeEndHour
        {
            get { return this.Settings != null ? this.Settings.NighttimeModeEndTime.Hours : 0; }
            set
            {
                if (this.Settings != null)
                {
                    this.Settings.NighttimeModeEndTime = TimeSpan.FromHours(value);
                }
            }
        }

        public ICommand DoneCommand
        {
            get { return this.doneCommand; }
        }

        private void OnDoneCommand(object o)
        {
            if (this.Settings != null)
            {
                AgentConnectService.Instance.SaveAgentSettings(this.Settings);
                this.controller.FireSharedContextPropertyChanged();
            }

            this.controller.RequestNavigate(RegionNames.ShellRegion, typeof(MainView).Name);
        }
    }
}
