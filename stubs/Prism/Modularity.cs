// Stand-in for Prism's modularity: a catalog of module types, read from a XAML resource of the
// application, that the bootstrapper resolves and initializes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// A module; Initialize runs once the shell exists.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
    }

    /// <summary>
    /// Names a module and its assembly-qualified type.
    /// </summary>
    public class ModuleInfo
    {
        public string ModuleName { get; set; }

        public string ModuleType { get; set; }
    }

    [ContentProperty("Items")]
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly Collection<ModuleInfo> items = new Collection<ModuleInfo>();

        public Collection<ModuleInfo> Items
        {
            get { return this.items; }
        }

        public IEnumerable<ModuleInfo> Modules
        {
            get { return this.items; }
        }

        /// <summary>
        /// Reads a catalog from a XAML resource of the running application.
        /// </summary>
        public static ModuleCatalog CreateFromXaml(Uri builderResourceUri)
        {
            using (var stream = Application.GetResourceStream(builderResourceUri).Stream)
            {
                return (ModuleCatalog)XamlReader.Load(stream);
            }
        }
    }
}
