/*
 * Window used as a DevExpress splash screen; progress calls are accepted and ignored, and
 * CloseSplashScreen closes the window.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace GARVILIX.Infrastructure.WaitScreenHelper
{
    public partial class ModuleLoadWaitScreen : Window, ISplashScreen
    {
        public ModuleLoadWaitScreen()
        {
            InitializeComponent();
        }

        #region ISplashScreen Members

        public void Progress(double value)
        {
        }

        public void CloseSplashScreen()
        {
            Close();
        }

        /// <summary>
        /// The indeterminate state is not switched either.
        /// </summary>
        public void SetProgressState(bool isIndeterminate)
        {
        }

        #endregion
    }
}
