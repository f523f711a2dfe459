using System.Windows;

namespace GARVILIX.Shell
{
    /// <summary>
    /// The main window: one host for each region the modules register their views with.
    /// </summary>
    public partial class Shell : Window
    {
        public Shell()
        {
            InitializeComponent();
        }
    }
}
