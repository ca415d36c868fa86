using System.Windows;
using System.Windows.Controls;
using MisaVia.Data;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for EventHistoryView.xaml
    /// </summary>
    public partial class EventHistoryView : UserControl
    {        
        /// <summary>
        /// Initializes a new instance of the EventHistoryView class.
        /// </summary>
        public EventHistoryView(EventHistoryViewModel viewModel)
        {                        
            this.InitializeComponent();

            // Runs on every Loaded, not once, so these steps repeat each time the view re-enters
            // the tree.
            this.Loaded += (s, e) => {                
                this.DataContext = viewModel;
                // Reassigning the same view model raises no change, so this makes
                // SessionIDVisibility bindings reread.
                viewModel.FirePropertyChanged("SessionIDVisibility");                
                viewModel.CanUpdateFromResume = true;
            };            
        }
    }
}
