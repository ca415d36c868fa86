using System.Windows;
using System.Windows.Controls;
using MisaVia.Data;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for HelpView2.xaml
    /// </summary>
    public partial class HelpView2 : UserControl
    {   
        /// <summary>
        /// Initializes a new instance of the HelpView2 class.
        /// </summary>
        public HelpView2()
        {
            // Sets no DataContext; any bindings in the markup fall back to the inherited one.
            InitializeComponent();               
        }
    }
}
