namespace GARVILIX.Modules.NewsFeed.ModuleDefinitions
{
    using Unity;

    using Microsoft.Practices.Prism.Regions;

    using GARVILIX.Infrastructure.Helper;

    using GARVILIX.Modules.NewsFeed.Views;

    /// <summary>
    /// The news feed module.
    /// </summary>
    public class NSFeedModule : BaseModule<NSFeedView>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NSFeedModule"/> class.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        /// <param name="regionManager">
        /// The region Manager.
        /// </param>
        public NSFeedModule(IUnityContainer container, IRegionManager regionManager)
            : base()
        {
            // Unity resolves a new view each time the region asks for one, and every view creates
            // its own view model and timer.
            this.Container = container;
            this.RegionManager = regionManager;

            // Register Views with regionManager
            this.RegionManager.RegisterViewWithRegion("NewsFeedRegion", () => container.Resolve<NSFeedView>());
        }
    }
}
