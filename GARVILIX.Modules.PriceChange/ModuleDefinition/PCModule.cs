/*
 * Stores the container and region manager, then registers PCView with the "PriceChangeChartRegion"
 * region through a factory, so the view is resolved from the container when the region is
 * populated rather than at registration.
 */
using Microsoft.Practices.Prism.Regions;
using Unity;
using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Modules.PriceChange.View;


namespace GARVILIX.Modules.PriceChange.ModuleDefinition
{
    public class PCModule : BaseModule<PCView>
    {
        public PCModule(IUnityContainer container, IRegionManager regionManager)
        {
            Container = container;
            RegionManager = regionManager;
            RegionManager.RegisterViewWithRegion("PriceChangeChartRegion", () => container.Resolve<PCView>());
        }
    }
}
