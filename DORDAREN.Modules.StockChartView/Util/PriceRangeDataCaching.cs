/*
 * Keeps a process-wide cache of each listed symbol's last 30 days of price records, refreshed by
 * one timer that all instances share. Each refresh reads every symbol from table storage and
 * stores its list under the symbol plus "-PR". GetCachedItem rebuilds that key from its two
 * arguments and returns null for a key never filled, which SCService treats as a miss.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using GARVILIX.Infrastructure.Model.Summary;
using GARVILIX.Infrastructure.Logging;
using System.Threading;

namespace DORDAREN.Modules.StockChartView.Util
{
    public class PriceRangeDataCaching
    {
        /// <summary>
        /// The dictionary is static, so every instance sees what any refresh wrote.
        /// </summary>
        private static ConcurrentDictionary<string, List<StockHistoryRecordModel>> CachedItems = new ConcurrentDictionary<string, List<StockHistoryRecordModel>>();
        private static Timer _stockPricePrUpdateTimer;
        private readonly List<string> _symbols = new List<string> { "HPQ", "IBM", "RHT", "SAP", "SNE", "AAPL", "ADBE", "DELL", "GOOG", "INTC", "MSFT", "ORCL", "YHOO" };

        public PriceRangeDataCaching()
        {
            // The first refresh runs after 4000 ms, then every 43200000 ms (12 hours). The first
            // instance starts the one timer all instances share.
            if (_stockPricePrUpdateTimer == null)
                _stockPricePrUpdateTimer = new Timer(OnCachePRUpdateCallback, null, 4000, 43200000);
        }

        private void OnCachePRUpdateCallback(object stateInfo)
        {
            try
            {
                ReadData rd = new ReadData();
                // If one symbol's read fails, the loop stops. Symbols stored earlier in that pass
                // keep their new lists, and later ones keep the previous lists until the next
                // tick.
                foreach (var symbol in _symbols)
                {
                    var stockHRecord = rd.RetrieveStockHistoryRecordsOnDateRange(symbol, DateTime.Now.AddDays(-30).ToShortDateString(), DateTime.Now.ToShortDateString()).ToList();
                    var key = string.Format("{0}{1}", symbol, "-PR");
                    // The whole list is replaced, not merged.
                    CachedItems.AddOrUpdate(key, stockHRecord, (k, oldValue) => stockHRecord); 
                }
            }
            catch (Exception ex)
            {
                SRLogging.LogServiceCommunication("Stock chart cache refresh", ex);
            }
        }

        public List<StockHistoryRecordModel> GetCachedItem(string cacheKeyName, string keySeparator)
        {
            var key = string.Format("{0}{1}", cacheKeyName, keySeparator);
            List<StockHistoryRecordModel> lsResult;
            CachedItems.TryGetValue(key, out lsResult);
            return lsResult;
        }
    }
}
