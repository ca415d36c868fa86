using System.Windows;
using System.Windows.Controls;
using MisaVia.Data;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for MainView3.xaml
    /// </summary>
    public partial class MainView3 : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the MainView3 class.
        /// </summary>
        public MainView3(MainViewModel viewModel)
        {
            // Assigned before InitializeComponent so bindings built from the markup resolve
            // immediately.
            this.DataContext = viewModel;

            InitializeComponent();
            
        }      
    }
}
