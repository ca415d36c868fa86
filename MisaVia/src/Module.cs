using MisaVia.Core;
using MisaVia.Data;
using MisaVia.Views;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using System.Windows;
using System.Windows.Controls;

namespace MisaVia
{
    /// <summary>
    /// The module that registers the services, the help view model and the views navigated to
    /// by name, then starts the navigation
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

            container.RegisterType<IDashboardService, DashboardService>();
            container.RegisterType<IEventHistoryDataService, EventHistoryDataService>();
            container.RegisterType<IGenerateLogService, GenerateLogService>();
            container.RegisterType<IDirectoryService, DirectoryService>();
            container.RegisterType<IDispatchService, DispatchService>();

            // Region navigation resolves a view by its type name.
            container.RegisterType<object, MainView>(typeof(MainView).Name);
            container.RegisterType<object, AlwaysUpdateOffView>(typeof(AlwaysUpdateOffView).Name);
            container.RegisterType<object, AlwaysUpdateOnView>(typeof(AlwaysUpdateOnView).Name);
            container.RegisterType<object, AlwaysUpdateOptionsView>(typeof(AlwaysUpdateOptionsView).Name);
            container.RegisterType<object, RemotelyWakeOffView>(typeof(RemotelyWakeOffView).Name);
            container.RegisterType<object, CustomizeView>(typeof(CustomizeView).Name);

            // Modules initialize after the Shell exists and is the main window, so its regions
            // are there to navigate.
            container.Resolve<IPresentationController>().SetStartupNavigation();
        }
    }
}
