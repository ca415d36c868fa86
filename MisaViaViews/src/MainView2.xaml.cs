using System.Windows;
using System.Windows.Controls;
using MisaVia.Data;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for MainView2.xaml
    /// </summary>
    public partial class MainView2 : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the MainView2 class.
        /// </summary>
        public MainView2(MainViewModel viewModel)
        {
            // Set before InitializeComponent so every binding created from the markup resolves
            // against this view model from the start.
            this.DataContext = viewModel;
           
            InitializeComponent();                                                                               
        }      
    }
}
