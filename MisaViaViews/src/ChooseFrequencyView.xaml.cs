/*
 * WPF user control code-behind whose constructor only loads the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for ChooseFrequencyView.xaml
    /// </summary>
    public partial class ChooseFrequencyView : UserControl
    {

        public ChooseFrequencyView()
        {
            // Must run first so the elements declared in XAML exist.
            InitializeComponent();
        }
    }
}
