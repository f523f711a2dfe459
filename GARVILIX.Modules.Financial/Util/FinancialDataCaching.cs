/*
 * Holds one process-wide cache of each exchange symbol's last 30 days of price records, refreshed
 * by a static timer that the first instance starts. Reads go through GetCachedItem, which returns
 * null for a symbol until a refresh has stored it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Logging;
using GARVILIX.Infrastructure.Model.Summary;
using GARVILIX.Modules.Financial.Util;

namespace GARVILIX.Modules.Financial.Util
{
    public class FinancialDataCaching
    {
        private static readonly ConcurrentDictionary<string, List<StockHistoryRecordModel>> CachedItems = new ConcurrentDictionary<string, List<StockHistoryRecordModel>>();
        private static System.Threading.Timer _stockPricePrUpdateTimer;

        public FinancialDataCaching()
        {
            // A later instance finds the static timer set and skips this. The first refresh runs 4
            // seconds after creation and then every 12 hours (60*60*1000*12 = 43,200,000 ms).
            if (_stockPricePrUpdateTimer == null)
                _stockPricePrUpdateTimer = new System.Threading.Timer(OnCacheFUpdate, null, 4000, 60 * 60 * 1000 * 12);
        }


        private void OnCacheFUpdate(Object stateInfo)
        {
            try
            {
                var readData = new ReadFinancialData();

                foreach (var symbol in ExchangeSymbol.Symbols)
                {
                   var stockHRecord =  readData.RetrieveStockHistoryRecordsOnDateRange(symbol, DateTime.Now.AddDays(-30).ToShortDateString(), DateTime.Now.ToShortDateString()).ToList();

                   // Each symbol's list is replaced whole rather than edited, so a list a reader
                   // already holds is not changed by a refresh.
                   CachedItems.AddOrUpdate(symbol, stockHRecord, (key, oldValue) => stockHRecord);    
                }

           
            }
            catch (Exception ex)
            {
                // An exception on any symbol ends this pass for the remaining symbols, and the
                // next timer tick tries all of them again.
                SRLogging.LogServiceCommunication("Financial cache refresh", ex);
            }
        }


        public List<StockHistoryRecordModel> GetCachedItem(string cacheKeyName)
        {
            List<StockHistoryRecordModel> shRecord;
            CachedItems.TryGetValue(cacheKeyName, out shRecord);
            return shRecord;
        }
    }
}
