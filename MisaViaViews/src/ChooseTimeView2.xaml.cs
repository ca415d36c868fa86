using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MisaVia.Data;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for ChooseTimeView2.xaml
    /// </summary>
    public partial class ChooseTimeView2 : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ChooseTimeView2 class.
        /// </summary>
        public ChooseTimeView2()
        {
            // No DataContext is set here; bindings in the markup rely on the inherited one.
            InitializeComponent();
        }
    }
}
