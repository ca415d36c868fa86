/*
 * Code-behind for a user control that builds its XAML first and assigns the injected view model as
 * data context only once the control has loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for AlwaysUpdateOffView.xaml
    /// </summary>
    public partial class AlwaysUpdateOffView : UserControl
    {
        public AlwaysUpdateOffView(AlwaysUpdateOffViewModel viewModel)
        {
            InitializeComponent();
            this.Loaded += (s, e) => this.DataContext = viewModel;
        }
    }
}
