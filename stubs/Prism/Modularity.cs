// Stand-in for Prism 4's Microsoft.Practices.Prism.Modularity (not served): module contract,
// module attribute and the catalog the bootstrapper fills, written from their callers.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ModuleAttribute : Attribute
    {
        public string ModuleName { get; set; }
    }

    /// <summary>The module types to load, in the order they were added.</summary>
    public class ModuleCatalog
    {
        public readonly List<Type> Modules = new List<Type>();

        public ModuleCatalog AddModule(Type moduleType)
        {
            Modules.Add(moduleType);
            return this;
        }
    }
}
