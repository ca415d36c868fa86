/*
 * Code-behind that sets the injected view model as data context before building the XAML, so
 * bindings resolve against it.
 */
using Microsoft.Practices.Prism.Regions;
using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for CustomizeView.xaml
    /// </summary>
    public partial class CustomizeView : UserControl
    {
        public CustomizeView(CustomizeViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
