using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for ChooseDaysView.xaml
    /// </summary>
    public partial class ChooseDaysView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ChooseDaysView class.
        /// </summary>
        public ChooseDaysView()
        {
            // Sets no DataContext; bindings inherit it from the containing element.
            this.InitializeComponent();
        }
    }
}
