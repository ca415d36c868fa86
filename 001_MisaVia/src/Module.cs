using MisaVia.Views;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using System.Windows;
using System.Windows.Controls;

namespace MisaVia
{
    /// <summary>
    /// The module that registers the help view model
    /// </summary>
    public class Module : IModule
    {

        private IUnityContainer container;
        private IRegionManager regionManager;

        /// <summary>
        /// Constructor
        /// </summary>
        public Module(IUnityContainer container, IRegionManager regionManager)
        {
            this.container = container;
            this.regionManager = regionManager;            
        }


        /// <summary>
        /// Initialize the module
        /// </summary>

        public void Initialize()
        {
            // HelpViewModel is registered as one shared instance, so every resolve returns the
            // same object. Its controller and aggregator come from the container, so the
            // Bootstrapper's container setup must already have run.
            container.RegisterInstance(
                typeof(HelpViewModel),
                new HelpViewModel(
                    container.Resolve<IPresentationController>(),
                    container.Resolve<Microsoft.Practices.Prism.Events.IEventAggregator>()));
        }
    }
}
