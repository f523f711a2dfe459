/*
 * Loads a symbol's price records on a background worker into a collection the caller supplies. It
 * takes them from the shared price-range cache when the symbol is there, and from table storage
 * otherwise. After that it runs the caller's completion action.
 */
using GARVILIX.Infrastructure.Model.Summary;
using DORDAREN.Modules.StockChartView.Util;
using System;
using GARVILIX.Infrastructure.Helper;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;

namespace DORDAREN.Modules.StockChartView.Service
{
    public class SCService
    {
        /// <summary>
        /// Constructing the cache starts its shared refresh timer if no earlier instance has done
        /// so.
        /// </summary>
        private PriceRangeDataCaching _caching;
        public SCService()
        {
            _caching = new PriceRangeDataCaching();
        }

        BackgroundWorkerBase _backgroundWorker = new BackgroundWorkerBase(); 
        /// <summary>
        /// Records are appended to priceRecord during the background work. The view model therefore
        /// passes a fresh collection and only exposes it from the completion action.
        /// </summary>
        public void GetSummaryDataFromService(string symbol, DateTime lwDate, DateTime upDate, ObservableCollection<StockHistoryRecordModel> priceRecord, Action companySelectionChanged)
        {
            ReadData rd = new ReadData();
            _backgroundWorker.RunOnBackground(() =>
            {
                // A cache hit ignores lwDate and upDate and returns the window fetched by the last
                // refresh.
                List<StockHistoryRecordModel> stockData = _caching.GetCachedItem(symbol, "-PR");
                if (stockData == null)
                    rd.RetrieveStockHistoryRecordsOnDateRange(symbol, lwDate.ToShortDateString(), upDate.ToShortDateString()).ToList().ForEach(priceRecord.Add);
                else
                    stockData.ForEach(priceRecord.Add);

            }
            , () =>
            {
                // Null when the caller passes no completion action.
                if (companySelectionChanged != null)
                {
                    companySelectionChanged();
                }
            }
            , new Random().Next(100), ThreadPriority.BelowNormal);
        }
    }
}
