/*
 * Registers the quarter-price view with the region named "QuarterPriceRegion". The region manager
 * calls the delegate to get a QPView from the Unity container when it fills that region.
 */
using DORDAREN.Modules.QuarterPrice.View;
using Microsoft.Practices.Prism.Regions;
using Unity;
using GARVILIX.Infrastructure.Helper;

namespace DORDAREN.Modules.QuarterPrice.ModuleDefinition
{
    public class QPModule : BaseModule<QPView>
    {
          public QPModule(IUnityContainer container, IRegionManager regionManager)
        {
            Container = container;
            RegionManager = regionManager;
            regionManager.RegisterViewWithRegion("QuarterPriceRegion", () => container.Resolve<QPView>());
             
        }       
    } 
}
