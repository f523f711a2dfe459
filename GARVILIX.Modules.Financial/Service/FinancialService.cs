/*
 * Fills a caller's record collection with one symbol's price history on a background worker, then
 * runs the caller's callback. It takes the shared cache's list for the symbol when there is one
 * and reads the date range otherwise.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.Summary;
using GARVILIX.Modules.Financial.Util;
using System.Linq;

namespace GARVILIX.Modules.Financial.Service
{
    public class FinancialService
    {
        private readonly BackgroundWorkerBase _backgroundWorker = new BackgroundWorkerBase();
        private readonly FinancialDataCaching _caching;

        public FinancialService()
        {
            _caching = new FinancialDataCaching();
        }

        public void GetSummaryDataFromService(string symbol, DateTime lwDate, DateTime upDate, ObservableCollection<StockHistoryRecordModel> priceRecord, Action companySelectionChanged)
        {
            _backgroundWorker.RunOnBackground(delegate
            {
                // A cached symbol uses its stored list as is, so lwDate and upDate are ignored and
                // the range is whatever the cache's own refresh read.
                var stockData = _caching.GetCachedItem(symbol);
                if (stockData == null)
                {
                    var readData = new ReadFinancialData();
                    // The dates go over as short date strings, so their format follows the current
                    // culture.
                    readData.RetrieveStockHistoryRecordsOnDateRange(symbol, lwDate.ToShortDateString(), upDate.ToShortDateString()).ToList().ForEach(priceRecord.Add);
                }
                else
                    stockData.ForEach(priceRecord.Add);
            },
                delegate
                {
                    // This completion delegate runs after the background work ends, and a null
                    // callback is skipped.
                    if (companySelectionChanged != null)
                    {
                        companySelectionChanged();
                    }
                }
                , new Random().Next(100), ThreadPriority.BelowNormal);
        }
    }
}
