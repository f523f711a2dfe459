// Stands in for DevExpress.Xpf.Core (not served): the splash-screen pieces the wait-screen helper
// calls, written from those calls. Show opens the window on a thread of its own with its own
// dispatcher, so it paints while the calling thread is busy; Close closes it on that thread, which
// then ends.
using System.Threading;
using System.Windows;
using System.Windows.Threading;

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
            var shown = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                var screen = new T();
                screen.Closed += (sender, e) => screen.Dispatcher.InvokeShutdown();
                screen.Show();
                _screen = screen;
                shown.Set();
                Dispatcher.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            shown.WaitOne();
        }

        public static void Close()
        {
            var screen = _screen;
            _screen = null;
            screen.Dispatcher.Invoke(screen.Close);
        }
    }
}
