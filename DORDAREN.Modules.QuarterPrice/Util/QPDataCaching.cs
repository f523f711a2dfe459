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
        private static readonly ConcurrentDictionary<string, SRQuarterDataModel> CachedDs = new ConcurrentDictionary<string, SRQuarterDataModel>();
        private static Timer _cacheRefreshTimer;
       
        public QPDataCaching()
        {
            // First refresh after 20 seconds, then every 43,200,000 ms, which is 12 hours; until
            // the first refresh every lookup misses.
            if (_cacheRefreshTimer == null) _cacheRefreshTimer = new Timer(OnCacheQPUpdate, null, 20000, 43200000);

        }
        
        /// <summary>
        /// Runs on a thread-pool thread; a null result is stored too, and then reads as a miss.
        /// </summary>
        private void OnCacheQPUpdate(object stateInfo)
        {
            try
            {
                var qpData = new ReadQPData();

                foreach (string symbol in ExchangeSymbol.Symbols)
                {
                    var stockHRecord = qpData.RetrieveLastEightQuarterPrice(symbol);
                    CachedDs.AddOrUpdate(symbol, stockHRecord, (key, oldValue) => stockHRecord);
                }
            }
            catch (Exception ex)
            {
                SRLogging.LogServiceCommunication("Quarter price cache refresh", ex);
            }
        }
       
        public SRQuarterDataModel GetCachedItem(string cacheKeyName)
        {
            SRQuarterDataModel stockQuoteList;
            CachedDs.TryGetValue(cacheKeyName, out stockQuoteList);
            return stockQuoteList;
        }
    }
}
