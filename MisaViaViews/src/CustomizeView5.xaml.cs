/*
 * A WPF user control whose XAML-defined content binds to the CustomizeViewModel passed into its
 * constructor.
 */
using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for CustomizeView5.xaml
    /// </summary>
    public partial class CustomizeView5 : UserControl
    {
        public CustomizeView5(CustomizeViewModel viewModel)
        {
            // Assigned before InitializeComponent so the XAML bindings find the view model as soon
            // as they are created.
            this.DataContext = viewModel;
            InitializeComponent();
        }
    }
}
