/*
 * Registers the summary price index view with the UI region named "BottomRightMainRegion", keeping
 * the container and region manager on the module; the view is resolved from the container only
 * when the region asks for it.
 */
namespace DORDAREN.Modules.Summary.ModuleDefinitions
{
    using Microsoft.Practices.Prism.Modularity;
    using Unity;
    using Microsoft.Practices.Prism.Regions;
    using Views;
    using GARVILIX.Infrastructure.Helper;

    public class SMModule : BaseModule<SMPriceIndexView>
    {
        public SMModule(IUnityContainer container, IRegionManager regionManager)
        {
            Container = container;
            RegionManager = regionManager;

            // Register the SMPriceIndexView into the appropriate UI regions.
            regionManager.RegisterViewWithRegion("BottomRightMainRegion", () => container.Resolve<SMPriceIndexView>());
        }
    }
}
