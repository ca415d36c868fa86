/*
 * A MahApps Metro window that sets the given view model as its DataContext once loaded.
 */
using MahApps.Metro.Controls;

namespace MisaVia.Views
{
    public partial class AboutWindow : MetroWindow
    {
        public AboutWindow(AboutViewModel viewModel)
        {
            InitializeComponent();
            // Bindings have no DataContext until this Loaded handler runs.
            Loaded += (s, e) =>
            {
                DataContext = viewModel;
            };
        }
    }
}
