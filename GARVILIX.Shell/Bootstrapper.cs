/*
 * Starts the Prism client on a Unity container. UnityBootstrapper.Run calls these overrides in a
 * fixed order: the module catalog, the container, shell creation and initialization, then the
 * modules. The window is therefore already shown when modules add their views to its regions.
 * Closing the window publishes ApplicationClosingEvent through the container's event aggregator.
 */
using System.Windows;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.UnityExtensions;
using Unity;
using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.Interfaces;
using GARVILIX.Infrastructure.WaitScreenHelper;

namespace GARVILIX.Shell
{
    /// <summary>
    /// One Companies module (GARVILIX.Modules.Companies) feeds the list and details regions; every other module owns its
    /// own region of the shell.
    /// </summary>
    public class Bootstrapper : UnityBootstrapper
    {
        protected override void ConfigureModuleCatalog()
        {
            ModuleCatalog.AddModule(typeof(GARVILIX.Modules.Companies.ModuleDefinitions.CModule))
                         .AddModule(typeof(GARVILIX.Modules.Companies.ModuleDefinitions.CDetailsModule))
                         .AddModule(typeof(GARVILIX.Modules.PriceChange.ModuleDefinition.PCModule))
                         .AddModule(typeof(GARVILIX.Modules.NewsFeed.ModuleDefinitions.NSFeedModule))
                         .AddModule(typeof(DORDAREN.Modules.QuarterPrice.ModuleDefinition.QPModule))
                         .AddModule(typeof(DORDAREN.Modules.StockChartView.ModuleDefinition.SCModule))
                         .AddModule(typeof(DORDAREN.Modules.Summary.ModuleDefinitions.SMModule))
                         .AddModule(typeof(GARVILIX.Modules.Summary.ModuleDefinitions.SummaryModule))
                         .AddModule(typeof(GARVILIX.Modules.Financial.ModuleDefinition.FinancialModule));
        }

        protected override void ConfigureContainer()
        {
            // The base registers Prism's services, the event aggregator among them. The factory
            // below reads the shell's CompanyListHost on each resolve, so ICompaniesViewModel can
            // be resolved only after the shell exists and the company list view sits in that host.
            base.ConfigureContainer();
            // The company list view creates its own view model; other modules read its selection.
            Container.RegisterFactory<ICompaniesViewModel>(
                c => ((FrameworkElement)((Shell)Shell).CompanyListHost.Content).DataContext);
        }

        protected override DependencyObject CreateShell()
        {
            return new Shell();
        }

        protected override void InitializeShell()
        {
            var shell = (Shell)Shell;
            shell.Closing += (sender, e) => Container.Resolve<IEventAggregator>().GetEvent<ApplicationClosingEvent>().Publish(true);
            Application.Current.MainWindow = shell;
            shell.Show();
        }

        protected override void InitializeModules()
        {
            // The wait screen stays up while each catalog module initializes on this thread; if
            // one throws, HideSplashScreen is not reached and the exception leaves this method.
            var waitScreen = new WaitScreenHelper<ModuleLoadWaitScreen>();
            waitScreen.ShowSplashScreen();
            base.InitializeModules();
            waitScreen.HideSplashScreen();
        }
    }
}
