// Stands in for DevExpress.Xpf.Core (not served): the splash-screen pieces the wait-screen helper
// calls, written from those calls. Show opens the window, Close closes it.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public interface ISplashScreen
    {
    }

    public static class DXSplashScreen
    {
        private static Window _screen;

        public static bool IsActive { get { return _screen != null; } }

        public static void Show<T>() where T : Window, new()
        {
            _screen = new T();
            _screen.Show();
        }

        public static void Close()
        {
            _screen.Close();
            _screen = null;
        }
    }
}
