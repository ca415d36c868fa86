/*
 * Code-behind for a MahApps.Metro window that uses the injected view model as its data context,
 * set before the XAML is built.
 */
using MahApps.Metro.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for RemotelyWakeLearnMoreWindow.xaml
    /// </summary>
    public partial class RemotelyWakeLearnMoreWindow : MetroWindow
    {
        public RemotelyWakeLearnMoreWindow(RemotelyWakeLearnMoreViewModel viewModel)
        {
            this.DataContext = viewModel;
            InitializeComponent();
        }
    }
}
