using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// The main region when both features are offered: Always Update above Remotely Wake.
    /// </summary>
    public partial class MainRegionShell : UserControl
    {
        public MainRegionShell(MainRegionShellViewModel viewModel, AlwaysUpdateShell alwaysUpdateShell, RemotelyWakeShell remotelyWakeShell)
        {
            this.DataContext = viewModel;
            InitializeComponent();
            this.AlwaysUpdateHost.Content = alwaysUpdateShell;
            this.RemotelyWakeHost.Content = remotelyWakeShell;
        }
    }
}
