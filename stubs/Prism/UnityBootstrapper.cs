// Stand-in for Prism 4's UnityBootstrapper and its service-locator adapter
// (Microsoft.Practices.Prism.UnityExtensions, not served), written for the client's start.
using System;
using System.Collections.Generic;
using System.Windows;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Microsoft.Practices.Prism.UnityExtensions
{
    /// <summary>
    /// Run: fills the catalog, registers the shared services and the service locator, creates the
    /// shell, then creates each catalogued module through the container and initializes it.
    /// </summary>
    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; private set; }

        public ModuleCatalog ModuleCatalog { get; private set; }

        public DependencyObject Shell { get; private set; }

        public void Run()
        {
            Container = new UnityContainer();
            ModuleCatalog = new ModuleCatalog();
            ConfigureModuleCatalog();
            ConfigureContainer();
            var locator = new UnityServiceLocatorAdapter(Container);
            ServiceLocator.SetLocatorProvider(() => locator);
            Shell = CreateShell();
            InitializeShell();
            InitializeModules();
        }

        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected virtual void ConfigureContainer()
        {
            Container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IRegionManager, RegionManager>(new ContainerControlledLifetimeManager());
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeModules()
        {
            foreach (var moduleType in ModuleCatalog.Modules)
                ((IModule)Container.Resolve(moduleType)).Initialize();
        }
    }

    /// <summary>Answers the service locator from the Unity container.</summary>
    public class UnityServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        public UnityServiceLocatorAdapter(IUnityContainer container)
        {
            _container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.ResolveAll(serviceType);
        }
    }
}
