// Stand-in for Prism's Unity bootstrapper: builds the container, the region adapters and the
// shell, then resolves and initializes each module of the catalog.
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace Microsoft.Practices.Prism.UnityExtensions
{
    public abstract class UnityBootstrapper
    {
        protected IUnityContainer Container { get; private set; }

        protected DependencyObject Shell { get; private set; }

        private IModuleCatalog moduleCatalog;

        public void Run()
        {
            this.moduleCatalog = this.CreateModuleCatalog();
            this.Container = new UnityContainer();
            this.ConfigureContainer();

            var regionManager = (RegionManager)this.Container.Resolve<IRegionManager>();
            regionManager.Mappings = this.ConfigureRegionAdapterMappings();
            RegionManager.Current = regionManager;

            this.Shell = this.CreateShell();
            if (this.Shell != null)
            {
                this.InitializeShell();
            }

            this.InitializeModules();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        /// <summary>
        /// Registers the catalog, the event aggregator and the region manager.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            this.Container.RegisterInstance<IModuleCatalog>(this.moduleCatalog);
            this.Container.RegisterInstance<IEventAggregator>(new EventAggregator());
            this.Container.RegisterInstance<IRegionManager>(new RegionManager(this.Container));
        }

        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = new RegionAdapterMappings();
            mappings.RegisterMapping(typeof(ContentControl), new ContentControlRegionAdapter());
            return mappings;
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeModules()
        {
            // This stub resolves and initializes every catalog module in listed order. Prism
            // passes them to IModuleManager, which respects dependencies and on-demand modules.
            foreach (ModuleInfo moduleInfo in this.moduleCatalog.Modules)
            {
                var module = (IModule)this.Container.Resolve(Type.GetType(moduleInfo.ModuleType, true));
                module.Initialize();
            }
        }
    }
}
