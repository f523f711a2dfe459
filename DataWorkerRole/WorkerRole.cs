/*
 * Runs as a worker role loop that never returns. Each pass builds a new ManageStorage, calls its
 * five insert methods in a fixed order, and then sleeps for a day.
 */
using System.Diagnostics;
using System.Net;
using System.Threading;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.ServiceRuntime;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;


namespace DataWorkerRole
{
    public class WorkerRole : RoleEntryPoint
    {
        public override void Run()
        {
            Trace.WriteLine("DataWorkerRole entry point called", "Information");
            while (true)
            {
                Trace.WriteLine("Working","Information");
                ManageStorage manage = new ManageStorage();
                manage.InsertCompanyDetailsTable();
                manage.InsertCompanyTable();
                manage.InsertStockRecordTable();
                manage.InsertQuarterData();
                manage.InsertDayRecordTable();
                // 24*3600*1000 = 86,400,000 ms, which is one day. The next pass starts a day after
                // this one finishes, so start times drift by each pass's own run time.
                Thread.Sleep(24*3600*1000);
            }

        }

        public override bool OnStart()
        {

            // Set the maximum number of concurrent connections 
            ServicePointManager.DefaultConnectionLimit = 12;
            return base.OnStart();
        }

   }
}
