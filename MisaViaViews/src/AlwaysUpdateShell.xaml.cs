/*
 * Hosts the always-update region: it binds its view model on Loaded and reloads the MetroContent
 * element whenever ReloadPWContentEvent is published, as AlwaysUpdateOptionsViewModel does after
 * saving.
 */
namespace MisaVia.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using MisaVia.Core;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Regions;
    using System;

    public partial class AlwaysUpdateShell : UserControl
    {
        public AlwaysUpdateShell(AlwaysUpdateShellViewModel viewModel, IEventAggregator eventAggregator)
        {
            InitializeComponent();

            this.Loaded += (s, e) =>
            {
                this.DataContext = viewModel;
            };

            // method responsible for reloading settings in the snapview UI in the Always Update view.
            eventAggregator.GetEvent<ReloadPWContentEvent>().Subscribe((o) => 
            {
                // The true argument keeps a strong reference to this handler, so reloads continue
                // for as long as the event lives.
                this.MetroContent.Reload();
            }, true);
        }
    }
}
