using System.Windows;

namespace GARVILIX.Shell
{
    /// <summary>
    /// The client's start: the bootstrapper creates the shell window and loads the modules into it.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new Bootstrapper().Run();
        }
    }
}
