using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for AlwaysUpdateOnView2.xaml
    /// </summary>
    public partial class AlwaysUpdateOnView2 : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the AlwaysUpdateOnView2 class.
        /// </summary>
        public AlwaysUpdateOnView2(AlwaysUpdateOnViewModel viewModel)
        {
            this.InitializeComponent();

            // The view model is assigned on Loaded, so until then bindings see the inherited
            // DataContext; Loaded can fire again after re-attaching.
            this.Loaded += (s, e) => {
                this.DataContext = viewModel;
            };            
        }
    }
}
