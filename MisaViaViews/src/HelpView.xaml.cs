using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for HelpView.xaml
    /// </summary>
    public partial class HelpView : UserControl
    {
        /// <summary>
        /// No DataContext is set here, so bindings use whatever the parent element supplies.
        /// </summary>
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
