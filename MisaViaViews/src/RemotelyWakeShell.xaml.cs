/*
 * Code-behind for a user control that builds its XAML first and assigns the injected view model as
 * data context only when loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for RemotelyWakeShell.xaml
    /// </summary>

    public partial class RemotelyWakeShell : UserControl
    {
        public RemotelyWakeShell(RemotelyWakeShellViewModel viewModel)
        {
            this.InitializeComponent();
            this.Loaded += (s, e) => this.DataContext = viewModel;
        }
    }
}
