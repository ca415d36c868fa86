/*
 * Code-behind for a MahApps.Metro window that takes on its view model's command bindings and tells
 * the view model while it may update from resume.
 */
using MisaVia.Data;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for EventHistoryWindow.xaml
    /// </summary>
    public partial class EventHistoryWindow : MetroWindow
    {
        public EventHistoryWindow(EventHistoryViewModel viewModel)
        {
            this.DataContext = viewModel;
            // Lets commands routed to this window run the view model's handlers.
            this.CommandBindings.AddRange(viewModel.CommandBindings);
            InitializeComponent();

            this.Loaded += (s, e) => 
            {
                viewModel.CanUpdateFromResume = true;
                // Resizes are forwarded only after loading, so layout passes before Loaded are not
                // reported.
                this.SizeChanged += (se, ea) =>
                {
                    viewModel.OnSizeChanged(ea);
                };
            };

            this.Closed += (s, e) =>
            {
                viewModel.CanUpdateFromResume = false;
            };

        }
    }
}
