/*
 * Code-behind for a user control whose content is defined in its XAML and loaded by
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace GARVILIX.Infrastructure.WaitScreenHelper
{
  public partial class WaitScreen : UserControl
    {
        public WaitScreen()
        {
            InitializeComponent();
        }
    }
}
