/*
 * Shows and hides a DevExpress splash screen of type TSplashScreen, skipping the call when one is
 * already shown or already gone, so repeated calls do nothing.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace GARVILIX.Infrastructure.WaitScreenHelper
{
    public class WaitScreenHelper<TSplashScreen> where TSplashScreen : Window, ISplashScreen, new()
    {
        public void ShowSplashScreen()
        {
            //show wait screen
            if (!DXSplashScreen.IsActive)
                DXSplashScreen.Show<TSplashScreen>();
        }

        public void HideSplashScreen()
        {
            if (DXSplashScreen.IsActive)
                DXSplashScreen.Close();
        }
    }
}
