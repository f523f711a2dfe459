/*
 * Adds the company details view to the "UpperRightRegion" region when the module is constructed,
 * leaving it to the region manager to create the view.
 */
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
    public class CDetailsModule : BaseModule<CDetailsView>
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CDetailsModule(IUnityContainer container, IRegionManager regionManager)
        {
            this.Container = container;
            this.RegionManager = regionManager;
            // The lambda runs later, when the region manager fills the region, and reads Container
            // at that time; each CDetailsView it resolves builds its own CDetailViewModel.
            regionManager.RegisterViewWithRegion("UpperRightRegion", () => this.Container.Resolve<CDetailsView>());
        }
    }
}
