/*
 * Code-behind that binds the injected main view model as data context before building the XAML.
 */
using Microsoft.Practices.Prism.Regions;
using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView(MainViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
