/*
 * Hosts the main window. Outside Windows 7 it hides the taskbar while maximized on the primary
 * screen and brings it back on deactivation, restore or close. Once the native handle exists, it
 * restores the saved placement, registers for AC/DC power notifications and hooks the window
 * procedure. That procedure republishes resume and power-source changes through the event
 * aggregator. Closing undoes the power registration, disconnects the agent and saves the
 * placement.
 */
using MisaVia.Core;
using MisaVia.Data;
using MisaVia.Views;
using MahApps.Metro.Controls;
using Microsoft.Practices.Prism.Events;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace MisaVia
{

    /// <summary>
    /// Shell
    /// </summary>
    public partial class Shell : MetroWindow
    {
        /// <summary>
        /// Registration handle returned by RegisterForACDCPowerNotifications and released in
        /// OnClosing.
        /// </summary>
        IntPtr hPowerSrc;
        /// <summary>
        /// Assigned in OnSourceInitialized; the screen checks and the placement save both read it.
        /// </summary>
        IntPtr windowHandle;
        IEventAggregator eventAggregator;
        IPresentationController controller;
        public Shell(ShellViewModel viewModel, ISizeChangedManager sizeChangedManager, 
            IEventAggregator eventAggregator, IPresentationController controller)
        {
            this.eventAggregator = eventAggregator;
            this.controller = controller;
            DataContext = viewModel;
            // Routes the Help command raised inside the window to the view model's handlers.
            CommandBindings.AddRange(viewModel.CommandBindings);
            Loaded += (s, e) =>
            {
                // Outside Windows 7 the window is forced maximized on load; on Windows 7 its
                // current state stands.
                WindowState = controller.IsWindows7 ? this.WindowState : WindowState.Maximized;
            };
            InitializeComponent();
            this.StateChanged += OnStateChanged;
            this.SizeChanged += (s, e) =>
            {
                sizeChangedManager.FireSizeChange(e);
            };
            this.Closing += OnClosing;
            this.Activated += (s, e) =>
            {
                // If we are maximized and basically the only window, hide the windows taskbar
                if (!controller.IsWindows7 && WindowState == WindowState.Maximized && System.Windows.Forms.Screen.FromHandle(windowHandle).Primary)
                {
                    NativeServices.Instance.HideTaskbar();
                }
            };
            this.Deactivated += (s, e) =>
            {
                if (!controller.IsWindows7)
                {
                    NativeServices.Instance.ShowTaskbar();
                }
            };
        }

        private void OnStateChanged(object sender, EventArgs e)
        {
            if (!controller.IsWindows7)
            {
                if (this.WindowState == WindowState.Maximized)
                {
                    // Hide the taskbar if primary monitor
                    if (System.Windows.Forms.Screen.FromHandle(windowHandle).Primary)
                        NativeServices.Instance.HideTaskbar();
                    
                }
                else
                {
                    // Any state other than maximized, such as minimized or normal, brings the
                    // taskbar back.
                    NativeServices.Instance.ShowTaskbar();
                }
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (!controller.IsWindows7)
            {
                NativeServices.Instance.ShowTaskbar();
            }
            NativeServices.Instance.UnregisterPowerNotification(hPowerSrc);
            AgentConnectService.Instance.DisconnectToAgent();
            // The placement is stored as a string in user settings and read back by SetPlacement
            // the next time the handle is created.
            Properties.Settings.Default.MainWindowPlacement = WindowPlacement.GetPlacement(windowHandle);
            Properties.Settings.Default.Save();
            
            // Runs last, after the taskbar, power registration, agent connection and placement
            // have been handled.
            controller.CloseAllWindows();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            windowHandle = source.Handle;
            // Done here rather than in the constructor, because registration needs the window
            // handle, which does not exist until now.
            hPowerSrc = NativeServices.Instance.RegisterForACDCPowerNotifications(windowHandle);
            WindowPlacement.SetPlacement(windowHandle, Properties.Settings.Default.MainWindowPlacement);
            // The hook sees every message sent to this window, but only power broadcasts are acted
            // on.
            source.AddHook(WndProc);

        }

        // Used to get ACDC notification when it changes
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
            
                case NativeServices.WM_POWERBROADCAST:
                    {
                        Int32 wp = wParam.ToInt32();

                        // When system resumes
                        if (wp == 7)
                        {
                            SystemResumeEvent systemResumeEvent = eventAggregator.GetEvent<SystemResumeEvent>();
                            systemResumeEvent.Publish(new object());
                        }

                        // When system settings have changed....we only care about AC/DC switch
                        else if (wp == NativeServices.PBT_POWERSETTINGCHANGE)
                        {
                            // lParam points to a POWERBROADCAST_SETTING. Data is read only when
                            // the setting is the AC/DC source and DataLength equals a 32-bit
                            // integer, so other settings and sizes are ignored.
                            var ps = (POWERBROADCAST_SETTING)Marshal.PtrToStructure(lParam, typeof(POWERBROADCAST_SETTING));
                            if (ps.PowerSetting == NativeServices.GUID_ACDC_POWER_SOURCE && ps.DataLength == Marshal.SizeOf(typeof(Int32)))
                            {
                                var acdcEvent = eventAggregator.GetEvent<ACDCPowerChangedEvent>();
                                acdcEvent.Publish(ps.Data);
                            }
                        }
                    }
                    break;
            }
            // Because it returns zero without setting handled, every message still gets default
            // processing.
            return IntPtr.Zero;
        }


    }
}
