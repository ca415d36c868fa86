/*
 * Wraps user32 calls for the shell through the single Instance: hiding and showing the window
 * whose class is Shell_TrayWnd, and subscribing a window to power-source changes.
 * RegisterForACDCPowerNotifications returns a handle that UnregisterPowerNotification later takes.
 * Until that call, Windows sends WM_POWERBROADCAST with PBT_POWERSETTINGCHANGE to that window, and
 * the message's data has the layout of POWERBROADCAST_SETTING.
 */
using System;
using System.Runtime.InteropServices;

namespace MisaVia.Core
{
    /// <summary>
    /// The data of a WM_POWERBROADCAST / PBT_POWERSETTINGCHANGE message (first byte of Data).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct POWERBROADCAST_SETTING
    {
        public Guid PowerSetting;
        public int DataLength;
        /// <summary>
        /// Declared as one byte, so marshalling this struct reads only the first byte of the
        /// setting's value.
        /// </summary>
        public byte Data;
    }

    /// <summary>
    /// Windows calls the shell needs: the taskbar and power-source notifications.
    /// </summary>
    public sealed class NativeServices
    {
        #region Constants

        public const int WM_POWERBROADCAST = 0x0218;
        public const int PBT_POWERSETTINGCHANGE = 0x8013;
        public static readonly Guid GUID_ACDC_POWER_SOURCE = new Guid("5D3E9A59-E9D5-4B00-A6BD-FF34FF516548");

        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;
        /// <summary>
        /// Zero tells RegisterPowerSettingNotification that the recipient is a window handle, so
        /// changes arrive as messages to that window.
        /// </summary>
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;

        #endregion

        private static readonly NativeServices instance = new NativeServices();

        private NativeServices()
        {
        }

        public static NativeServices Instance
        {
            get { return instance; }
        }

        public void HideTaskbar()
        {
            ShowWindow(FindWindow("Shell_TrayWnd", null), SW_HIDE);
        }

        public void ShowTaskbar()
        {
            ShowWindow(FindWindow("Shell_TrayWnd", null), SW_SHOW);
        }

        /// <summary>
        /// Asks Windows to send the window a message whenever the power source changes. Returns
        /// the handle to unregister with.
        /// </summary>
        public IntPtr RegisterForACDCPowerNotifications(IntPtr windowHandle)
        {
            // Copied to a local because a static readonly field can't be passed by ref outside a
            // constructor.
            Guid powerSource = GUID_ACDC_POWER_SOURCE;
            return RegisterPowerSettingNotification(windowHandle, ref powerSource, DEVICE_NOTIFY_WINDOW_HANDLE);
        }

        public void UnregisterPowerNotification(IntPtr handle)
        {
            UnregisterPowerSettingNotification(handle);
        }

        #region Native methods

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr windowHandle, int command);

        [DllImport("user32.dll")]
        private static extern IntPtr RegisterPowerSettingNotification(IntPtr recipient, ref Guid powerSettingGuid, int flags);

        [DllImport("user32.dll")]
        private static extern bool UnregisterPowerSettingNotification(IntPtr handle);

        #endregion
    }
}
