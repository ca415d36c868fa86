using MisaVia.Core;
using MisaVia.Data;
using System.Windows;
using System.Windows.Threading;

namespace MisaVia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        StartupManager startupManager;

        [System.STAThread]
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Limit to a single instance
            if (SingleInstance.InitializeAsFirstInstance("MisaVia"))
            {
                // Only the first instance builds the shell; a second copy shuts down straight
                // away.
                startupManager = new StartupManager(e.Args).RunStartupConditions();
                return;
            }
            Shutdown();  // Close the application immediately
        }
        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);

            // Handle Startup manager exit conditions
            if (SingleInstance.IsFirstInstance)
            {
                // startupManager is created only in the first instance, hence the check. Cleanup
                // still runs for every instance.
                startupManager.RunExitConditions();
            }
            SingleInstance.Cleanup();
        }

    }
}
