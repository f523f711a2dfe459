/*
 * Loads a company's details off the UI thread, then hands control back to the UI. Each call uses
 * the shared cache entry if there is one, otherwise reads table storage. It then fills the
 * caller's model and queues the caller's callback on the dispatcher.
 */
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.Company;
using GARVILIX.Modules.PriceChange.Util;
using System;
using System.Windows;
using System.Threading;


namespace GARVILIX.Modules.PriceChange.Service
{
    public class PCService
    {
        #region fields
        private readonly BackgroundWorkerBase _backgroundWorker = new BackgroundWorkerBase();

        private readonly PCDataCaching _caching = new PCDataCaching();
        #endregion

        #region methods

        public void GetCompanyDetails(string symbol, CompanyDetailsModel cDetailsModel, Action updateUI)
        {
            _backgroundWorker.RunOnBackground(() =>
            {
                var readPCData = new ReadPCData();
                // The cache fills only on its own timer, so until its first refresh, about 8000 ms
                // after the first PCDataCaching is built, every call reads from storage.
                var cachedModel = _caching.GetCachedItem(symbol);
                var detailsModel = cachedModel ?? readPCData.RetrieveCompanyDetailsTableRecords(symbol);
                // A symbol without a details row leaves the model and the chart as they were.
                if (detailsModel == null) return;

                ObjectToObjectConverter
                       .ConvertToBusinessObject(detailsModel, cDetailsModel);

                // The model is filled on the background thread and only updateUI runs on the
                // dispatcher, so work that touches the UI belongs in the callback.
                Application.Current.Dispatcher.BeginInvoke(updateUI);
            }, null, new Random().Next(100), ThreadPriority.BelowNormal);
        }
        #endregion
    }
}
