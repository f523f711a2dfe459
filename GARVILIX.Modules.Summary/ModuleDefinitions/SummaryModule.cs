using Microsoft.Practices.Prism.Regions;
using Unity;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Modules.Summary.Views;

namespace GARVILIX.Modules.Summary.ModuleDefinitions
{
    /// <summary>
    /// This class is the prism module definition for the summary module
    /// </summary>
    public class SummaryModule : BaseModule<SummaryView>
    {
        #region __Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container">WPF PRISM unity container on which all the module type and instance are registered upon over the course of application life time</param>
        /// <param name="regionManager">WPF PRISM region manager to let the module handle its region whether it requests to handle at a ragion or not</param>
        public SummaryModule(IUnityContainer container, IRegionManager regionManager)
        {
            // Container and region manager are kept for the base module. The view registered with
            // "SummaryRegion" below is resolved through Unity when the region is created, not in
            // this constructor.
            Container = container;
            RegionManager = regionManager;

            // Register with the region for which the includes features needs to be injected
            regionManager.RegisterViewWithRegion("SummaryRegion", () => container.Resolve<SummaryView>());

        }

        #endregion
    }
}
