using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MisaVia.Data;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for ChooseTimeView.xaml
    /// </summary>
    public partial class ChooseTimeView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ChooseTimeView class.
        /// </summary>
        public ChooseTimeView()
        {
            // No DataContext is set here, so the markup's bindings use the one inherited from the
            // parent.
            InitializeComponent();
        }
    }
}
