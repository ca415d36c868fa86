using System.Windows;
using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for TestControl.xaml
    /// </summary>
    public partial class TestControl : UserControl
    {
        /// <summary>
        /// This control has no view model, so its DataContext is inherited from the parent.
        /// </summary>
        public TestControl()
        {
            InitializeComponent();
        }
    }
}
