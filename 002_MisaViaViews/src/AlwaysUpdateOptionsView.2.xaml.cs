using System.Windows.Controls;
using System.Windows;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for AlwaysUpdateOptionsView.xaml
    /// </summary>
    public partial class AlwaysUpdateOptionsView : UserControl
    {
        public AlwaysUpdateOptionsView(AlwaysUpdateOptionsViewModel viewModel)
        {
            InitializeComponent();
            // DataContext is assigned on each Loaded, so bindings only evaluate once the control
            // is attached.
            this.Loaded += (s, e) => this.DataContext = viewModel;
        }
    }
}
