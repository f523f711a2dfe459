/*
 * Processes quote dictionaries in FIFO order on one dedicated thread. Each one is stored through
 * ManageStorage with the counter given at construction, then passed to the supplied action. A null
 * item is the stop signal, so Dispose enqueues null, joins the thread and closes the event,
 * blocking until every earlier item is handled.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace ProcessSBMessageWR
{
    public class ProducerConsumerQueue : IDisposable
    {
        /// <summary>
        /// An auto-reset event stays signalled when it is set with no waiter, so a task enqueued
        /// between the count check and WaitOne still wakes the worker. Several sets collapse into
        /// one, which does no harm because the loop checks the queue again.
        /// </summary>
        private readonly EventWaitHandle _wh = new AutoResetEvent(false);
        private readonly Thread _worker;
        private readonly ConcurrentQueue<Dictionary<string, string>> _tasks =
            new ConcurrentQueue<Dictionary<string, string>>();
        private readonly Action<Dictionary<string, string>, Exception> _action;
        private readonly int _counter;

        public ProducerConsumerQueue(Action<Dictionary<string, string>, Exception> action, int counter)
        {
            _action = action;
            _counter = counter;
            _worker = new Thread(Work);
            _worker.Start();
        }

        public void EnqueueTask(Dictionary<string, string> task)
        {
            _tasks.Enqueue(task);
            _wh.Set();
        }

        public void Dispose()
        {
            EnqueueTask(null);
            _worker.Join();
            _wh.Close();
        }

        private void Work()
        {
            while (true)
            {
                Dictionary<string, string> task = null;

                if (_tasks.Count > 0)
                {
                    _tasks.TryDequeue(out task);
                    // Items enqueued after the null are never processed.
                    if (task == null)
                        return;
                }

                if (task != null)
                {
                    // Storage write must finish before publishing; a quote that cannot be stored
                    // is dropped, unsent, and the worker goes on with the next.
                    Thread.Sleep(1000);
                    try
                    {
                        var manageStorage = new ManageStorage();
                        manageStorage.InsertPriceChangeData(task, _counter);
                        _action.Invoke(task, null);
                    }
                    catch (Exception e)
                    {
                        Trace.TraceError(e.ToString());
                    }
                } else
                    _wh.WaitOne();
            }
        }
    }
}
