using System.Windows;
using System.Windows.Threading;

namespace MisaVia.Core
{
    /// <summary>
    /// Gives services the dispatcher of the user interface thread.
    /// </summary>
    public interface IDispatchService
    {
        Dispatcher Dispatcher { get; }
    }

    /// <summary>
    /// The application's own dispatcher.
    /// </summary>
    public class DispatchService : IDispatchService
    {
        public Dispatcher Dispatcher
        {
            get { return Application.Current.Dispatcher; }
        }
    }
}
