/*
 * Hosts the learn-more window; the view model is set as DataContext before InitializeComponent, so
 * bindings see it while the XAML loads.
 */
namespace MisaVia.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using MisaVia.Core;
    using MisaVia.Data;
    using MahApps.Metro.Controls;
    using Microsoft.Practices.Prism.Regions;

    public partial class AlwaysUpdateLearnMoreWindow : MetroWindow
    {
        public AlwaysUpdateLearnMoreWindow(AlwaysUpdateLearnMoreViewModel viewModel)
        {
            this.DataContext = viewModel;
            this.InitializeComponent();
        }
    }
}
