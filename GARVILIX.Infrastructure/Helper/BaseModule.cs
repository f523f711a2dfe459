using System.Linq;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace GARVILIX.Infrastructure.Helper
{
    /// <summary>
    /// Registers TView under its short type name, e.g. "GARVILIX.Views.SummaryView" becomes
    /// "SummaryView". Container must be set first, and two views with the same short name share one
    /// registration.
    /// </summary>
    public class BaseModule<TView> : IModule
    {
        public IUnityContainer Container { get; set; }

        public IRegionManager RegionManager { get; set; }

        public IEventAggregator EventAggregator { get; set; }

        public virtual void Initialize()
        {
            //register view with DI container using the last part of its type name
            string type = typeof(TView).ToString().Split(new[] {"."}, System.StringSplitOptions.RemoveEmptyEntries).Last();

            Container.RegisterType<object, TView>(type);
        }
    }
}
