/*
 * Keeps a process-wide, thread-safe map from symbol to its quarter-price record, refreshed in bulk
 * by a timer rather than on request. Reads never fill the map, so every lookup misses until the
 * first refresh has run.
 */
using System;
using GARVILIX.Infrastructure.Model.StockRecord;
using System.Collections.Concurrent;
using System.Threading;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Logging;

namespace DORDAREN.Modules.QuarterPrice.Util
{
    public class QPDataCaching
    {
        /// <summary>
        /// Static, so every QPDataCaching instance shares one cache, and the first instance starts
        /// the one timer that refreshes it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, SRQuarterDataModel> CachedItems = new ConcurrentDictionary<string, SRQuarterDataModel>();
        private static Timer _stockPricePrUpdateTimer;
       
        public QPDataCaching()
        {
            // The timer first fires 20000 ms (20 s) after the first instance is built, then every
            // 43200000 ms, which is 12 hours.
            if (_stockPricePrUpdateTimer == null) _stockPricePrUpdateTimer = new Timer(OnCacheQPUpdate, null, 20000, 43200000);

        }
        
        private void OnCacheQPUpdate(object stateInfo)
        {
            try
            {
                var qpData = new ReadQPData();

                foreach (string symbol in ExchangeSymbol.Symbols)
                {
                    var quarterRecord = qpData.RetrieveLastEightQuarterPrice(symbol);
                    // Each symbol's freshly read row replaces any old entry, even a null one, so a
                    // symbol with no row makes the service fall back to storage.
                    CachedItems.AddOrUpdate(symbol, quarterRecord, (key, oldValue) => quarterRecord);
                }
            }
            catch (Exception ex)
            {
                // One failing read ends the whole pass, and symbols after it keep their previous
                // values until the next tick.
                SRLogging.LogServiceCommunication("Quarter price cache refresh", ex);
            }
        }
       
        public SRQuarterDataModel GetCachedItem(string cacheKeyName)
        {
            SRQuarterDataModel cacheItem;
            // An absent key leaves cacheItem null, which callers treat as a miss.
            CachedItems.TryGetValue(cacheKeyName, out cacheItem);
            return cacheItem;
        }
    }
}
