using System;
using System.ComponentModel;
using MisaVia.Data;

namespace MisaVia.Views
{
    /// <summary>
    /// Mediates between the view models: navigation of the regions, the windows, and the agent
    /// settings every screen shares.
    /// </summary>
    public interface IPresentationController
    {
        bool IsWindows7 { get; }

        /// <summary>
        /// The shared AgentSettings, or null when the agent could not be reached at start.
        /// </summary>
        object SharedContext { get; set; }

        OEMDefaultSettings OEMSettings { get; set; }

        event PropertyChangedEventHandler SharedContextPropertyChanged;

        /// <summary>
        /// Shows the main view and the feature views the platform supports.
        /// </summary>
        void SetStartupNavigation();

        void FireSharedContextPropertyChanged();

        void RequestNavigate(string regionName, string viewName);

        void RequestOpenWindowModal(Type windowType);

        void RequestCloseWindow(Type windowType);

        void RequestHideWindow(Type windowType);

        void CloseAllWindows();

        bool CanEnableMainScreen();
    }
}
