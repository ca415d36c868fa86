using System.Windows;
using System.Windows.Controls;
using MisaVia.Data;
using System.Windows.Controls.Primitives;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for ChooseFrequencyView2.xaml
    /// </summary>
    public partial class ChooseFrequencyView2 : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ChooseFrequencyView2 class.
        /// </summary>
        public ChooseFrequencyView2()
        {
            // This view assigns no DataContext, so its bindings resolve against whatever the
            // enclosing element provides.
            this.InitializeComponent();
        }
    }
}
