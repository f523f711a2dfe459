namespace DORDAREN.Modules.Companies.ModuleDefinitions
{
    using System.Diagnostics.Contracts;
    using System.Diagnostics.CodeAnalysis;
    using Unity;
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.Regions;
    using GARVILIX.Infrastructure.Helper;
    using DORDAREN.Modules.Companies.Views;

    /// <summary>
    /// Discover this module after Bootstrap class completes.
    /// </summary>
    [Module(ModuleName = "CModule")] // ModuleName attribute is necessary, Name property should match the Unity registered name term exported.
    public class CModule : BaseModule<CView>
    {
        /// <summary>
        /// Suppressed because the view registration in the constructor uses members that a derived
        /// class could override.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CModule(
            IUnityContainer container, 
            IRegionManager regionManager)
        {
            this.Container = container;
            this.RegionManager = regionManager;
            // The region creates the list view on demand; "MainCompanyListRegion" must match the
            // region name in the shell layout.
            regionManager.RegisterViewWithRegion("MainCompanyListRegion", () => this.Container.Resolve<CView>());
        }
    }
}
