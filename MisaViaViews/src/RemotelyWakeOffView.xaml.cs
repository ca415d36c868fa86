/*
 * Code-behind for a user control that takes the injected view model as data context before its
 * XAML is initialized.
 */
using System.Windows;
using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for RemotelyWakeOffView.xaml
    /// </summary>
    public partial class RemotelyWakeOffView : UserControl
    {
        public RemotelyWakeOffView(RemotelyWakeOffViewModel viewModel)
        {
            this.DataContext = viewModel;
            InitializeComponent();
        }
    }
}
