/*
 * Registers FinancialView with the Prism region named "FinancialRegion", so the view is resolved
 * from the Unity container when that region is created, and keeps both services on the base
 * module.
 */
using Microsoft.Practices.Prism.Regions;
using Unity;
using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Modules.Financial.View;

namespace GARVILIX.Modules.Financial.ModuleDefinition
{
    public class FinancialModule : BaseModule<FinancialView>
    {

        public FinancialModule(IUnityContainer container, IRegionManager regionManager)
        {
            Container = container;
            RegionManager = regionManager;
            regionManager.RegisterViewWithRegion("FinancialRegion", () => container.Resolve<FinancialView>());
        }
    }
}
