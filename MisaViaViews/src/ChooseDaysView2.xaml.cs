using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for ChooseDaysView2.xaml
    /// </summary>
    public partial class ChooseDaysView2 : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ChooseDaysView2 class.
        /// </summary>
        public ChooseDaysView2()
        {
            // No view model is passed in, so bindings use the inherited DataContext.
            InitializeComponent();
        }
    }
}
