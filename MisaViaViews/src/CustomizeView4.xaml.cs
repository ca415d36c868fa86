using System.Windows;
using System.Windows.Controls;
using MisaVia.Data;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for CustomizeView4.xaml
    /// </summary>
    public partial class CustomizeView4 : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the CustomizeView4 class.
        /// </summary>
        public CustomizeView4(CustomizeWindowViewModel viewModel)
        {
            // Assigned before InitializeComponent so bindings created while the markup loads
            // already find this view model.
            this.DataContext = viewModel;            
            InitializeComponent();            
        }
     }
}
