using System.Windows;
using System.Windows.Controls;
using MisaVia.Data;
using MisaVia.Controls;
using MahApps.Metro.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for CustomizeView3.xaml
    /// </summary>
    public partial class CustomizeView3 : UserControl
    {
        private CustomizeWindowViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the CustomizeView3 class.
        /// </summary>
        public CustomizeView3(CustomizeWindowViewModel viewModel)
        {
            this.viewModel = viewModel;
            // DataContext is set before InitializeComponent, so bindings built from the markup
            // resolve against this view model as soon as they are created.
            this.DataContext = viewModel;
            InitializeComponent();            
        }
     }
}
