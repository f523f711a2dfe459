/*
 * Code-behind for a busy-indicator control that only loads its XAML.
 */
using System.Windows.Controls;

namespace GARVILIX.Infrastructure.WaitScreenHelper
{
    public partial class BusyScreen : UserControl
    {
        public BusyScreen()
        {
            InitializeComponent();
        }
    }
}
