/*
 * Drives the role. Run loops forever and, once a minute on weekdays between 8:45 and 14:15 local
 * time, runs a DataConsumer pass. A counter numbers each day's passes and restarts at 1 after
 * 14:15.
 */
using Microsoft.WindowsAzure.ServiceRuntime;
using System;
using System.Diagnostics;
using System.Net;
using System.Threading;

namespace ProcessSBMessageWR
{
    public class WorkerRole : RoleEntryPoint
    {
        public override void Run()
        {
            Trace.WriteLine("ProcessSBMessageWR entry point called", "Information");
            var counter = 1;
            while (true)
            {

                if (ShouldRunNow())
                {
                    var dataConsumer = DataConsumer.GetInstance();
                    // Independently we want to retrieve our stock data
                    dataConsumer.FetchAndSendQuotes(counter);
                    counter++;
                }

                // Checked after the pass, so a pass started at 14:14 that ends after 14:15 resets
                // the counter at once. After 14:15 the reset repeats every minute, weekends
                // included.
                if (DateTime.Now.TimeOfDay > new TimeSpan(14,15,0))
                    counter = 1;

                // Take a rest, save the planet
                Thread.Sleep(60000);
            }
        }

        private bool ShouldRunNow()
        {
            var start = new TimeSpan(8, 45, 0); //market opens at 8.45am
            var end = new TimeSpan(14, 15, 0); //market closes at 2.15pm
            var now = DateTime.Now;

            if(now.DayOfWeek == DayOfWeek.Saturday || now.DayOfWeek == DayOfWeek.Sunday)
                return false;

            if (end < start)
                return now.TimeOfDay <= end || now.TimeOfDay >= start; 

            return now.TimeOfDay >= start && now.TimeOfDay <= end;
        }

        /// <summary>
        /// Limits concurrent HTTP connections per endpoint to 12 before the role starts.
        /// </summary>
        public override bool OnStart()
        {
            // Set the maximum number of concurrent connections 
            ServicePointManager.DefaultConnectionLimit = 12;

            return base.OnStart();
        }

    }
}
