/*
 * Registers under the module name CModule and fills the region named MainCompanyListRegion with a
 * company list view that Unity resolves when the region is filled.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Modules.Companies.Views;

namespace GARVILIX.Modules.Companies.ModuleDefinitions
{
    [Module(ModuleName = "CModule")]
    public class CModule : BaseModule<CView>
    {
        public CModule(IUnityContainer container, IRegionManager regionManager)
        {
            Container = container;
            RegionManager = regionManager;
            RegionManager.RegisterViewWithRegion("MainCompanyListRegion", () => Container.Resolve<CView>());
        }
    }
}
