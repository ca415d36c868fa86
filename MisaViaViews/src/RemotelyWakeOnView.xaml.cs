using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for RemotelyWakeOnView.xaml
    /// </summary>
    public partial class RemotelyWakeOnView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the RemotelyWakeOnView class.
        /// </summary>
        public RemotelyWakeOnView()
        {
            // No DataContext is assigned here; the markup's bindings inherit it from the parent
            // element.
            this.InitializeComponent();
        }
    }
}
