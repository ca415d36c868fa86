/*
 * Shows the always-update status view; AlwaysUpdateOnViewModel becomes its DataContext only on
 * each Loaded event, so bindings stay unresolved until the control first loads.
 */
namespace MisaVia.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using MisaVia.Core;
    using MisaVia.Data;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Regions;

    public partial class AlwaysUpdateOnView : UserControl
    {        
        public AlwaysUpdateOnView(AlwaysUpdateOnViewModel viewModel)
        {            
            InitializeComponent();
            this.Loaded += (s, e) =>
            {       
                this.DataContext = viewModel;
            };
        }
    }
}
