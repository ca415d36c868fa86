/*
 * Shows the always-update options view; AlwaysUpdateOptionsViewModel is assigned as DataContext on
 * every Loaded event, so bindings resolve only after the control enters the visual tree.
 */
namespace MisaVia.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using MisaVia.Core;
    using MisaVia.Data;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Regions;

    public partial class AlwaysUpdateOptionsView : System.Windows.Controls.UserControl
    {
        public AlwaysUpdateOptionsView(AlwaysUpdateOptionsViewModel viewModel)
        {
            InitializeComponent();
            this.Loaded += (s, e) =>
            {
                this.DataContext = viewModel;
            };
        }
    }
}
