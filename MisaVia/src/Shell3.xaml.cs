/*
 * Hosts the main window for the view model it is given and ties it to two system-level behaviours.
 * When the window closes, it asks the presentation controller to close every other window. Once
 * the native window handle exists, it hooks its message loop so that a resume-from-suspend power
 * broadcast is republished as a SystemResumeEvent on the Prism event aggregator.
 */
using MisaVia.Views;
using Unity;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Practices.Prism.Events;
using MisaVia.Core;

namespace MisaVia
{
    public partial class Shell3 : MetroWindow
    {
        private IUnityContainer container;

        #region Constructor

        public Shell3(Shell3ViewModel viewModel, IUnityContainer container)
        {
            // The container is kept so services can be resolved later, on close and on power
            // messages.
            this.container = container;

            this.DataContext = viewModel;
            InitializeComponent();
        }

        #endregion Constructor

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The base handler runs first, then the controller closes the remaining windows.
            base.OnClosing(e);

            // Make sure that application is fully closed and exited
            container.Resolve<IPresentationController>().CloseAllWindows();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // A Win32 handle exists only from this point on, so the hook cannot be installed in
            // the constructor.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_POWERBROADCAST = 0x0218;
            const int PBT_APMRESUMESUSPEND = 0x0007;

            if (msg == WM_POWERBROADCAST)
            {
                // Only the resume-after-suspend broadcast is forwarded; other power notifications
                // are ignored.
                if (wParam.ToInt32() == PBT_APMRESUMESUSPEND)
                {
                    container.Resolve<IEventAggregator>().GetEvent<SystemResumeEvent>().Publish(new object());
                }
            }

            // The handled flag stays false and zero is returned, so WPF and later hooks still
            // process every message.
            return IntPtr.Zero;
        }
    }
}
