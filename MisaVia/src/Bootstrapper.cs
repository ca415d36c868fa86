/*
 * Configures Prism and Unity at startup. Modules come from a XAML catalog, and shared singletons
 * are registered in the container. Regions hosted in transition controls get an adapter, and the
 * resolved Shell becomes the main window. Prism calls these overrides in a fixed order during Run,
 * so the container is filled before the Shell is resolved.
 */
using System;
using System.Windows;
using MisaVia.Views;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.UnityExtensions;
using Unity;
using Microsoft.Practices.Prism.Regions;
using MisaVia.Core;
using MisaVia.Data;
using Transitionals.Controls;
using Transitionals.Transitions;
using MisaVia.Localization;

namespace MisaVia
{
    public class Bootstrapper : UnityBootstrapper
    {

        protected override IModuleCatalog CreateModuleCatalog()
        {
            return ModuleCatalog.CreateFromXaml(new Uri("ModuleCatalog.xaml", UriKind.Relative));
        }

        protected override void ConfigureContainer()
        {

            base.ConfigureContainer();

            // This is registered before TranslationManager is pointed at it below, so the resolve
            // there returns this same instance.
            Container.RegisterInstance<ITranslationProvider>(new TranslationProvider());

            // Presentation Controller...where the mojo comes from
            Container.RegisterInstance<IPresentationController>(new PresentationController(Container.Resolve<IUnityContainer>(), Container.Resolve<IRegionManager>()));

            TranslationManager.Instance.TranslationProvider = Container.Resolve<ITranslationProvider>();

            // Size manager helper class
            Container.RegisterInstance<ISizeChangedManager>(new SizeChangedManager());
        }

        protected override RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            RegionAdapterMappings mappings = base.ConfigureRegionAdapterMappings();
            // Without this mapping, a region declared on a TransitionElement would have no adapter
            // to fill it.
            mappings.RegisterMapping(typeof(TransitionElement), Container.Resolve<TransitionElementAdaptor>());
            return mappings;
        }

        protected override DependencyObject CreateShell()
        {
            return Container.Resolve<Shell>();
        }
        protected override void InitializeShell()
        {
            base.InitializeShell();


            // Show our main window
            Application.Current.MainWindow = (Shell)this.Shell;
            // The call is queued rather than made directly, so the window appears only after Run,
            // including module initialization, has finished.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Application.Current.MainWindow.Show();
                })
            );
        }



    }
}
