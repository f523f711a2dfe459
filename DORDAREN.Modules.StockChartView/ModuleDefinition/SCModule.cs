/*
 * Registers the stock chart view with the region named StockChartRegion and keeps the container
 * and region manager in the base module's properties.
 */
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Interfaces;
using GARVILIX.Infrastructure.Model.Summary;
using DORDAREN.Modules.StockChartView.View;
using DORDAREN.Modules.StockChartView.ViewModel;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace DORDAREN.Modules.StockChartView.ModuleDefinition
{
    public class SCModule : BaseModule<SCView>
    {
        public SCModule(IUnityContainer container, IRegionManager regionManager)
        {
            Container = container;
            RegionManager = regionManager;
            // The factory lambda lets the Unity container build SCView only when the region asks
            // for it.
            regionManager.RegisterViewWithRegion("StockChartRegion", () => container.Resolve<SCView>());
        }
    }
}
