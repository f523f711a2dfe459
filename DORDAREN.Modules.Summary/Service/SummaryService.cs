using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DORDAREN.Modules.Summary.Util;
using GARVILIX.Infrastructure.Model.Summary;
using GARVILIX.Infrastructure.Model;
using System.Threading;
using GARVILIX.Infrastructure.Helper;

namespace DORDAREN.Modules.Summary.Service
{
    public class SummaryService
    {
        private readonly SummaryDataCaching _caching;
        BackgroundWorkerBase _backgroundWorker = new BackgroundWorkerBase();

        public SummaryService()
        {
            _caching = new SummaryDataCaching();
        }

        public void GetSummaryDataFromService(string symbol, DateTime lwDate, DateTime upDate, ObservableCollection<StockHistoryRecordModel> priceRecord, Action updateUI, Action localAction)
        {
            // A random wait of 0 to 99 ms before the background worker runs each job; two calls can
            // draw the same value.
            int randomDelay = new Random().Next(100);
            _backgroundWorker.RunOnBackground(() =>
            {
                var rd = new ReadData();
                // This retrieves data in database
                rd.RetrieveStockHistoryRecordsOnDateRange(symbol, lwDate, upDate).ToList().ForEach(priceRecord.Add);
            }, () =>
            {
                // Both callbacks are queued on the UI dispatcher: localAction first, then
                // updateUI. Records are added from the background thread, so the collection must
                // not be bound to the UI while loading.
                Application.Current.Dispatcher.BeginInvoke(localAction);
                Application.Current.Dispatcher.BeginInvoke(updateUI);
            }, randomDelay, ThreadPriority.Lowest);
        }

        // This method is for getting the search type m
        public void GetSummaryDataFromServiceM(string symbol, ObservableCollection<StockHistoryRecordModel> priceRecord, Action updateUI, Action localAction)
        {
            var rd = new ReadData();
            int randomDelay = new Random().Next(100);
            _backgroundWorker.RunOnBackground(() =>
            {
                // This retrieves data in cache
                List<StockHistoryRecordModel> foundRecords = _caching.GetCachedItemSM(symbol, "-SM");
                // A null cache result falls back to the database for the last 30 days up to now;
                // an empty cached list is used as is and loads nothing.
                if (foundRecords == null)
                    // This retrieves data in database
                    rd.RetrieveStockHistoryRecordsOnDateRange(symbol, DateTime.Now.AddDays(-30), DateTime.Now).ToList().ForEach(priceRecord.Add);
                else
                    foundRecords.ForEach(priceRecord.Add);
            }, () =>
            {
                Application.Current.Dispatcher.BeginInvoke(localAction);
                Application.Current.Dispatcher.BeginInvoke(updateUI);
            }, randomDelay, ThreadPriority.BelowNormal);
        }
        // This method is for getting the search type y
        public void GetSummaryDataFromService(string symbol, int year, ObservableCollection<StockHistoryRecordModel> priceRecord, Action updateUI, Action localAction)
        {
            int randomDelay = new Random().Next(100);
            _backgroundWorker.RunOnBackground(() =>
            {
                var rd = new ReadData();
                // This retrieves data in cache
                List<StockHistoryRecordModel> foundRecords = _caching.GetCachedItemSY(symbol, "-SY" + year);
                // On a cache miss the whole requested year is read from the database. The cache
                // lookup is by symbol and year, so a cached entry is returned only for its year.
                if (foundRecords == null)
                    // This retrieves data in database
                    rd.RetrieveStockHistoryRecords(symbol, year).ToList().ForEach(priceRecord.Add);
                else
                    foundRecords.ForEach(priceRecord.Add);
            }, () =>
            {
                Application.Current.Dispatcher.BeginInvoke(localAction);
                Application.Current.Dispatcher.BeginInvoke(updateUI);
            }, randomDelay, ThreadPriority.Lowest);
        }
    }
}
