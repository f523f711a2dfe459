/*
 * Splash window for the DevExpress ISplashScreen interface that opens at the screen position
 * passed to its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace GARVILIX.Infrastructure.WaitScreenHelper
{
    /// <summary>
    /// This window implements the ISplashScreen interface.
    /// </summary>
    public partial class InitializeWaitScreen : Window, ISplashScreen
    {
        public InitializeWaitScreen(int top, int left)
        {
            InitializeComponent();
            // top and left are in device-independent units, as for any WPF window position.
            Top = top;
            Left = left;
        }

        #region ISplashScreen Members

        public void Progress(double value)
        {
        }

        public void CloseSplashScreen()
        {
        }

        #endregion

        public void SetProgressState(bool isIndeterminate)
        {
        }
    }
}
