/*
 * Runs work off or on the WPF UI thread. Two methods start a dedicated thread after a delay, two
 * run work on a task and block until it ends, and the rest marshal or queue actions onto the
 * dispatcher. The dispatcher is taken lazily from Application.Current, so an Application must
 * exist before any of these dispatcher methods are called.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace GARVILIX.Infrastructure.Helper
{
    public class BackgroundWorkerBase
    {
        private Dispatcher _dispatcher;
        public Dispatcher Dispatcher
        {
            get
            {
                if (_dispatcher == null)
                    _dispatcher = Application.Current.Dispatcher;
                return _dispatcher;
            }
        }


        public void BackgroundWithHighPriority(System.Action backgroundAction, int waitTime,
                                               ThreadPriority priority)
        {
            // A dedicated thread is used instead of the pool so its priority can be set.
            // IsBackground lets the process exit without waiting for the thread, and waitTime is
            // in milliseconds for Thread.Sleep.
            var thread = new Thread(() =>
            {
                Thread.Sleep(waitTime);

                if (backgroundAction != null)
                    backgroundAction();
            })
            { IsBackground = true, Priority = priority };
            thread.Start();
        }


        public void ContinueInMainThread(System.Action action)
        {
            // On the UI thread the action runs inline, because queueing it and then waiting would
            // block the very thread that has to run it.
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // BeginInvoke plus a wait acts as a synchronous Invoke. The event is set even when
                // action throws, so the caller goes on; the exception stays on the UI thread.
                var completed = new AutoResetEvent(false);
                Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        completed.Set();
                    }
                }));

                completed.WaitOne();
            }
        }

        public T RunOnAParallelTask<T>(Func<T> callBack)
        {
            // Result blocks the caller until callBack returns and rethrows any exception wrapped
            // in AggregateException.
            return Task<T>.Factory.StartNew(callBack).Result;
        }

        public void RunOnAParallelTask(System.Action action)
        {
            // Blocks the caller until action ends; as above, an exception comes back wrapped in
            // AggregateException.
            Task.Factory.StartNew(action).Wait();
        }

        public void DoWhenIdle(System.Action action)
        {
            // This returns at once, and the action runs after the dispatcher has finished all
            // higher-priority work such as input and rendering.
            Dispatcher.BeginInvoke(action, DispatcherPriority.ApplicationIdle);
        }


        public void RunOnBackground(System.Action backgroundAction, System.Action mainThreadAction, int milliseconds, ThreadPriority priority)
        {
            var thread = new Thread(() =>
            {
                Thread.Sleep(milliseconds);

                if (backgroundAction != null)
                    backgroundAction();

                // mainThreadAction is queued without waiting, and only after backgroundAction
                // returns normally; if backgroundAction throws, mainThreadAction never runs.
                if (mainThreadAction != null)
                    Dispatcher.BeginInvoke(mainThreadAction);
            })
            { IsBackground = true, Priority = priority };
            thread.Start();
        }
    }
}
