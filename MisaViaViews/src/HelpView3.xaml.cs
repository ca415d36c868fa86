using System.Windows;
using System.Windows.Controls;
using MisaVia.Data;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for HelpView3.xaml
    /// </summary>
    public partial class HelpView3 : UserControl
    {   
        /// <summary>
        /// Initializes a new instance of the HelpView3 class.
        /// </summary>
        public HelpView3()
        {
            // Takes no view model; any bindings in the markup use the inherited DataContext.
            InitializeComponent();               
        }
    }
}
