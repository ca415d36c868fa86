using System.Windows;
using System.Windows.Controls;
using MisaVia.Data;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for CustomizeView2.xaml
    /// </summary>
    public partial class CustomizeView2 : UserControl
    {
        private CustomizeWindowViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the CustomizeView2 class.
        /// </summary>
        public CustomizeView2(CustomizeWindowViewModel viewModel)
        {
            this.viewModel = viewModel;
            // DataContext is set before InitializeComponent, so the markup's bindings see this
            // view model as they are created.
            this.DataContext = viewModel;
            InitializeComponent();
                                    
        }
     }
}
