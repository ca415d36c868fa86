using System;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MisaVia.Data;
using MisaVia.Controls;

namespace MisaVia.Views
{
    /// <summary>
    /// Interaction logic for CustomizeWindow.xaml
    /// </summary>
    public partial class CustomizeWindow : MetroWindow
    {
        private CustomizeWindowViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the CustomizeWindow class.
        /// </summary>
        public CustomizeWindow(CustomizeWindowViewModel viewModel)
        {
            this.viewModel = viewModel;
            this.DataContext = viewModel;
                    
            InitializeComponent();            
        }

        protected override void OnClosed(EventArgs e)
        {   
            // Settings are saved only when the window closes, and before base.OnClosed raises
            // Closed, so Closed handlers run after the save.
            this.viewModel.SaveAgentSettings();

            base.OnClosed(e);
        }
    }
}
