using System;

namespace MisaVia.Core
{
    /// <summary>
    /// Names the view the shell region was navigated to.
    /// </summary>
    public class ShellRegionViewChangedEventArgs : EventArgs
    {
        public ShellRegionViewChangedEventArgs(string viewName)
        {
            this.ViewName = viewName;
        }

        public string ViewName { get; private set; }
    }
}
