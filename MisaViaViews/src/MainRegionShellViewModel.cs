/*
 * Tracks the main region size from the shared size-change manager and republishes it as ViewWidth
 * and ViewHeight for bindings.
 */
using MisaVia.Core;
using System.Windows;
using MisaVia.Data;

namespace MisaVia.Views
{
    public class MainRegionShellViewModel : ViewModelBase
    {
        private double viewWidth;
        private double viewHeight;

        public MainRegionShellViewModel(ISizeChangedManager sizeChangedManager)
        {
            sizeChangedManager.SizeChanged += OnSizeChanged;              
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            viewWidth = e.NewSize.Width;
      
            //In case the window gets smaller than base resolution
            if ( e.NewSize.Height - 200 < 490)
                viewHeight = 490;
            //Modal window hight - Header - Footer
            else
                viewHeight = e.NewSize.Height - 196;
        
            // The property setters raise no notification, so these explicit calls are what refresh
            // the bound sizes.
            FirePropertyChanged("ViewWidth");
            FirePropertyChanged("ViewHeight");
        }

        public double ViewWidth
        {
            get { return viewWidth; }
            set { viewWidth = value; }
        }

        public double ViewHeight
        {
            get { return viewHeight; }
            set { viewHeight = value; }
        }

    }
}
