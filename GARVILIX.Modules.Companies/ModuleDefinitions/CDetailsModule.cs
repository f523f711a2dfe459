/*
 * Puts the company details view into the region named UpperRightRegion, resolving the view from
 * Unity when the region is filled.
 */
using Microsoft.Practices.Prism.Regions;
using Unity;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Modules.Companies.Views;

namespace GARVILIX.Modules.Companies.ModuleDefinitions
{
    public class CDetailsModule : BaseModule<CDetailsView>
    {
        public CDetailsModule(IUnityContainer container, IRegionManager regionManager)
        {
            Container = container;
            RegionManager = regionManager;
            RegionManager.RegisterViewWithRegion("UpperRightRegion", () => Container.Resolve<CDetailsView>());
        }
    }
}
