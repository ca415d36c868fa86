using System.Windows;
using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for AlwaysUpdateOnView.xaml
    /// </summary>
    public partial class AlwaysUpdateOnView : UserControl
    {
        public AlwaysUpdateOnView(AlwaysUpdateOnViewModel viewModel)
        {
            InitializeComponent();
            // The view model is attached on Loaded, so bindings only start once the control is in
            // the visual tree.
            this.Loaded += (s, e) => this.DataContext = viewModel;
        }
    }
}
