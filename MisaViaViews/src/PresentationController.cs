/*
 * Coordinates a WPF shell's navigation and its top-level windows, using Prism regions and a Unity
 * container. The constructor loads agent settings into SharedContext and OEM settings into
 * OEMSettings from AgentConnectService. SetStartupNavigation then uses both to pick the main shell
 * view and the starting sub-views. Windows are resolved from the container and cached by type
 * until they close, so later open, hide or close requests reach the same instance. Navigating the
 * shell region also raises ShellRegionViewChangeEvent for listeners.
 */
using MisaVia.Core;
using MisaVia.Data;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MisaVia.Views
{
	public class PresentationController : IPresentationController
	{
		private IUnityContainer container;
		private IRegionManager regionManager;
		/// <summary>
		/// Cache of open or hidden windows keyed by type; an entry is added when a window is first
		/// resolved and removed by OnCloseWindowEvent when it closes.
		/// </summary>
		private IDictionary<Type, Window> windows;
		private bool isWindows7 = true;
		/// <summary>
		/// Holds whatever GetAgentSettings returned; SetStartupNavigation reads it only when it is
		/// an AgentSettings.
		/// </summary>
		private object sharedContext;
		private OEMDefaultSettings oemSettings;

		#region IPresentationController Members
        public PresentationController(IUnityContainer container, IRegionManager regionManager)
        {
            this.container = container;
            this.regionManager = regionManager;
            this.windows = new Dictionary<Type, Window>();

            // Both settings objects come from the service singleton, so it must be usable before
            // this controller is built.
            this.SharedContext = AgentConnectService.Instance.GetAgentSettings();
            this.OEMSettings = AgentConnectService.Instance.GetOEMSettings();

            // check for Windows 7 OS.
            OperatingSystem os = Environment.OSVersion;
            // Only major 6 with minor above 1 clears the flag: 6.1 keeps it true, 6.2 sets it
            // false, and any other major keeps it true.
            if (os.Version.Major == 6 && os.Version.Minor > 1)
            {
                this.isWindows7 = false;
            }
        }

        public bool IsWindows7
        {
            get { return this.isWindows7; }
        }

        /// <summary> Sets the start up navigation. </summary>
        public void SetStartupNavigation()
        {
            // Goes through RequestNavigate rather than the region directly, so
            // ShellRegionViewChangeEvent fires for MainView.
            this.RequestNavigate(MisaVia.Core.RegionNames.ShellRegion, typeof(MainView).Name);

            // based on SKU, show the supported

            // ISCT and AU
            if (this.oemSettings.ISCTFeature.HasFlag(ISCTFeatureAvailability.DPTAndAUSupported))
            {
                // Exactly one shell is registered into MainRegion; the checks run from the
                // combined flag down to DPT alone, and everything else falls to the AlwaysUpdate
                // shell.
                this.regionManager.RegisterViewWithRegion(MisaVia.Core.RegionNames.MainRegion, typeof(MainRegionShell));
            }
            // only ISCT
            else if (this.oemSettings.ISCTFeature.HasFlag(ISCTFeatureAvailability.DPT))
            {
                this.regionManager.RegisterViewWithRegion(MisaVia.Core.RegionNames.MainRegion, typeof(RemotelyWakeShell));
            }
            // Only AU
            else
            {
                this.regionManager.RegisterViewWithRegion(MisaVia.Core.RegionNames.MainRegion, typeof(AlwaysUpdateShell));
            }

            // When the shared context is not AgentSettings, both areas start in their off views.
            if (sharedContext is AgentSettings)
            {
                AgentSettings settings = sharedContext as AgentSettings;
                if (settings.AlwaysUpdateIsEnabled)
                {
                    this.NavigateToAlwaysUpdateOnView();
                }
                else
                {
                    this.NavigateToAlwaysUpdateOffView();
                }

                if (settings.RemoteWakeIsEnabled)
                {
                    this.NavigateToRemotelyWakeOffView();
                }
                else
                {
                    this.NavigateToRemotelyWakeOffView();
                }
            }
            else
            {
                this.NavigateToAlwaysUpdateOffView();
                this.NavigateToRemotelyWakeOffView();
            }
        }

        #region Private Navigation Methods

        private void NavigateToAlwaysUpdateOffView()
        {
            // Navigation happens only when the OEM settings report periodic wake as available;
            // otherwise the region is left untouched.
            if (this.oemSettings.ResolvePeriodicWakeFeatureAvailability())
	        {
		       this.regionManager.Regions[MisaVia.Core.RegionNames.AlwaysUpdateApplicationsRegion].RequestNavigate(new Uri(typeof(AlwaysUpdateOffView).Name, UriKind.Relative));
	        }
        }

        private void NavigateToAlwaysUpdateOnView()
        {
            if (this.oemSettings.ResolvePeriodicWakeFeatureAvailability())
	        {
		        this.regionManager.Regions[MisaVia.Core.RegionNames.AlwaysUpdateApplicationsRegion].RequestNavigate(new Uri(typeof(AlwaysUpdateOnView).Name, UriKind.Relative));
	        }
        }

        private void NavigateToRemotelyWakeOffView()
        {
            // Guarded by the same DPT flag that chooses the RemotelyWake shell.
            if (this.oemSettings.ISCTFeature.HasFlag(ISCTFeatureAvailability.DPT))
	        {
		        this.regionManager.Regions[MisaVia.Core.RegionNames.RemotelyWakePCRegion].RequestNavigate(new Uri(typeof(RemotelyWakeOffView).Name, UriKind.Relative));
	        }
        }


        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler SharedContextPropertyChanged;

        /// <summary>
        /// The SharedContext setter raises nothing, so code that changes the context must call this
        /// to notify SharedContextPropertyChanged subscribers.
        /// </summary>
        public void FireSharedContextPropertyChanged()
        {
            if (this.SharedContextPropertyChanged != null)
            {
                this.SharedContextPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("SharedContext"));
            }
        }


        public object SharedContext
        {
            get
            {
                return this.sharedContext;
            }
            set
            {
                this.sharedContext = value;
            }
        }


		/// <summary>
		/// Throws if regionName is not a region known to the region manager; the view name is used
		/// as a relative URI.
		/// </summary>
		public void RequestNavigate(string regionName, string viewName)
		{
			this.regionManager.Regions[regionName].RequestNavigate(new Uri(viewName, UriKind.Relative));

			// only send out events for DynamicTile bindings on these regions, events will listen for shell region changes
			if (regionName == MisaVia.Core.RegionNames.ShellRegion && this.ShellRegionViewChangeEvent != null)
			{
				this.ShellRegionViewChangeEvent(this,  new ShellRegionViewChangedEventArgs(viewName));
			}
		}

		/// <summary>
		/// Reuses a cached window if there is one, otherwise resolves it, hides it from the taskbar
		/// and makes the main window its owner; ShowDialog blocks until it closes.
		/// </summary>
		public void RequestOpenWindowModal(System.Type windowType)
		{
			Window window;
			if (this.windows.ContainsKey(windowType))
			{
				window = this.windows[windowType];
			}
			else
			{
				// Closed is hooked once per instance, so a closed window leaves the cache and the
				// next request resolves a fresh one.
				window = (Window)this.container.Resolve(windowType);
				window.Closed += new EventHandler(this.OnCloseWindowEvent);
				window.ShowInTaskbar = false;

				// center the window on to the current page
				window.Owner = Application.Current.MainWindow;

				this.windows.Add(windowType, window);
			}


			window.ShowDialog();
		}

		/// <summary>
		/// Non-modal version without owner or taskbar settings; a hidden cached window is shown
		/// again.
		/// </summary>
		public void RequestOpenWindow(System.Type windowType)
		{
			Window window;
			if (this.windows.ContainsKey(windowType))
			{
				window = this.windows[windowType];
			}
			else
			{
				window = (Window)this.container.Resolve(windowType);
				window.Closed += new EventHandler(this.OnCloseWindowEvent);
				this.windows.Add(windowType, window);
			}

			window.Show();
		}

		public void RequestOpenWindowOneAtATime(System.Type windowType)
		{
			// Closing everything first leaves only the requested window open, freshly resolved
			// since closing emptied the cache.
			CloseAllWindows();

			Window window;
			if (this.windows.ContainsKey(windowType))
			{
				window = this.windows[windowType];
			}
			else
			{
				window = (Window)this.container.Resolve(windowType);
				window.Closed += new EventHandler(this.OnCloseWindowEvent);
				this.windows.Add(windowType, window);
			}

			window.Show();
		}

		void OnCloseWindowEvent(object sender, EventArgs e)
		{
			// Removes by the sender's runtime type, the key under which it was stored when
			// windowType was that same type.
			this.windows.Remove(sender.GetType());
		}


		public void RequestCloseWindow(System.Type windowType)
		{
			if (this.windows.ContainsKey(windowType))
			{
				this.windows[windowType].Close();
			}
		}


		/// <summary>
		/// Hiding keeps the window cached, unlike closing, so it can be shown again.
		/// </summary>
		public void RequestHideWindow(System.Type windowType)
		{
			if (this.windows.ContainsKey(windowType))
			{
				this.windows[windowType].Hide();
			}
		}

		public void CloseAllWindows()
		{
			// Each Close raises Closed, whose handler removes that entry; walking from the last
			// index down keeps the remaining indices valid while the dictionary shrinks.
			for (int i = this.windows.Count - 1; i >= 0; i--)
			{
				var kvp = this.windows.ElementAt(i);
				kvp.Value.Close();
			}
		}

		public bool CanEnableMainScreen()
		{
            // The result depends only on whether the service's AlwaysConnect call returns true.
            if (AgentConnectService.Instance.AlwaysConnect())
            {
                return true;
            }
			return false;
		}

		public OEMDefaultSettings OEMSettings
		{
			get
			{
				return this.oemSettings;
			}
			set
			{
				this.oemSettings = value;
			}
		}

		public event EventHandler<ShellRegionViewChangedEventArgs> ShellRegionViewChangeEvent;
		#endregion

	}
}
