using System;
using System.Windows;

namespace MisaVia.Core
{
    /// <summary>
    /// Relays the main window's size changes to the view models, with the widths at which their
    /// layouts switch.
    /// </summary>
    public interface ISizeChangedManager
    {
        event EventHandler<SizeChangedEventArgs> SizeChanged;

        /// <summary>
        /// Below this window width the dashboard shows its narrow (snap view) buttons.
        /// </summary>
        int ButtonTransitionWidth { get; }

        /// <summary>
        /// Below this window width the options view shows its narrow (snap view) layout.
        /// </summary>
        int OptionSaveButtonTransitionWidth { get; }

        /// <summary>
        /// Width of the software update text.
        /// </summary>
        int UpdateStringWidth { get; }

        void FireSizeChange(SizeChangedEventArgs e);
    }

    public class SizeChangedManager : ISizeChangedManager
    {
        public event EventHandler<SizeChangedEventArgs> SizeChanged;

        public int ButtonTransitionWidth
        {
            get { return 700; }
        }

        public int OptionSaveButtonTransitionWidth
        {
            get { return 700; }
        }

        public int UpdateStringWidth
        {
            get { return 400; }
        }

        public void FireSizeChange(SizeChangedEventArgs e)
        {
            if (this.SizeChanged != null)
            {
                this.SizeChanged(this, e);
            }
        }
    }
}
