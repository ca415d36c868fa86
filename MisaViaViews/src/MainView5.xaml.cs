/*
 * WPF user control bound to an injected main view model.
 */
using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for MainView5.xaml
    /// </summary>
    public partial class MainView5 : UserControl
    {
        public MainView5(MainViewModel viewModel)
        {
            // Assigned first so bindings built during InitializeComponent already see it.
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
