/*
 * Runs one fetch-and-publish pass over a fixed symbol list. Quotes are fetched one at a time on
 * the calling thread and handed to a ProducerConsumerQueue, whose worker stores each one and then
 * publishes it through SendMessage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace ProcessSBMessageWR
{
    public class DataConsumer
    {
        private static readonly object SingleLock = new object();
        private static DataConsumer _instance;
        /// <summary>
        /// With 13 symbols, a 5 s pause before each and at least 1 s inside each fetch, a pass
        /// lasts at least 78 s.
        /// </summary>
        protected List<string> CurrentCompanyList = new List<string>() { "AAPL", "ADBE", "DELL", "GOOG", "HPQ", "IBM", "INTC", "MSFT", "ORCL", "RHT", "SAP", "SNE", "YHOO" };
        private Dictionary<string, string> _srDaily;
        private Action<Dictionary<string, string>, Exception> _qAction;
        public static DataConsumer GetInstance()
        {
            lock (SingleLock)
            {
                return _instance ?? (_instance = new DataConsumer());
            }
        }
 
        public void FetchAndSendQuotes(int counter)
        {
           try
            {
                _qAction = SendMessage;
                // Leaving the using block disposes the queue, which waits for its worker to finish
                // every quote already queued. So the method returns only after all of them are
                // stored and sent, even when a fetch throws.
                using (var queue = new ProducerConsumerQueue(_qAction, counter))
                {
                    foreach(string stock in CurrentCompanyList)
                    {
                        Thread.Sleep(5000);
                        _srDaily = YahooCurrentStockData.Fetch(stock);
                        queue.EnqueueTask(_srDaily);
                    }
                }
                _qAction = null;
            }
            catch (OutOfMemoryException)
            {
            }
            catch (Exception e)
            {
                // A fetch the service rejects ends the pass; the next pass starts over.
                Trace.TraceError(e.ToString());
            }
        }

        private void SendMessage(Dictionary<string, string> srd, Exception excep = null)
        {
            // Send failures are logged, not thrown, so the queue worker keeps running.
            try {
            ConnectServiceBus.SendMessage(srd);
            }
            catch(Exception e) { Trace.TraceError(e.ToString()); }
        }
    }

}
