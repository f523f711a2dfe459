/*
 * Keeps process-wide caches of stock history records for a fixed list of symbols, refreshed by two
 * timers. One timer loads each symbol's records for the previous calendar year into one
 * dictionary, and the other loads the last 30 days into a second dictionary. Readers look entries
 * up through the two getters by composed string keys. The dictionaries and timers are static, so
 * every instance shares them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARVILIX.Infrastructure.Model.Summary;
using GARVILIX.Infrastructure.Logging;
using DORDAREN.Modules.Summary.Service;

namespace DORDAREN.Modules.Summary.Util
{
    public class SummaryDataCaching
    {
        /// <summary>
        /// Previous-year records, keyed as the symbol, then "-SY", then the year number.
        /// </summary>
        private static readonly ConcurrentDictionary<string, List<StockHistoryRecordModel>> CachedItemsSY = 
            new ConcurrentDictionary<string, List<StockHistoryRecordModel>>();

        /// <summary>
        /// Last-30-days records, keyed as the symbol followed by "-SM".
        /// </summary>
        private static readonly ConcurrentDictionary<string, List<StockHistoryRecordModel>> CachedItemsSM =
            new ConcurrentDictionary<string, List<StockHistoryRecordModel>>();

        private static Timer _stockPriceSYUpdateTimer;
        private static Timer _stockPriceSMUpdateTimer;

        /// <summary>
        /// Symbols refreshed on each timer tick; the callbacks read the list of the instance that
        /// created the timers.
        /// </summary>
        private readonly List<string> _symbols = new List<string>
        {
            "HPQ",
            "IBM",
            "RHT",
            "SAP",
            "SNE",
            "AAPL",
            "ADBE",
            "DELL",
            "GOOG",
            "INTC",
            "MSFT",
            "ORCL",
            "YHOO"
        };

        /// <summary>
        /// The timers start 2 s and 3 s after construction and repeat every 43,200,000 ms, which is
        /// 12 hours. They run on thread-pool threads. The first instance starts the one pair of
        /// timers feeding the shared dictionaries.
        /// </summary>
        public SummaryDataCaching()
        {
            if (_stockPriceSYUpdateTimer == null)
                _stockPriceSYUpdateTimer = new Timer(OnCacheSyUpdateCallback, null, 2000, 43200000);

            if (_stockPriceSMUpdateTimer == null)
                _stockPriceSMUpdateTimer = new Timer(OnCacheSMUpdateCallback, null, 3000, 43200000);
        }

        /// <summary>
        /// The whole loop sits inside one try, so an exception for one symbol stops the refresh of
        /// the rest, while entries stored earlier in the loop stay; each new list replaces any
        /// older one under the same key.
        /// </summary>
        private void OnCacheSyUpdateCallback(object stateInfo)
        {
            try
            {
                var summaryReadData = new ReadData();
                var year = DateTime.Now.Year - 1;
                foreach (var symbol in _symbols)
                {
                    var stockHRecord = summaryReadData.RetrieveStockHistoryRecords(symbol, year).ToList();

                    // For IBM and a year value Y the key is "IBM-SY" followed directly by Y, with
                    // no separator before the year.
                    var keyName = string.Format("{0}{1}{2}", symbol, "-SY", year);

                    CachedItemsSY.AddOrUpdate(keyName, stockHRecord, (key, oldValue) => stockHRecord);
                }
            }
            catch (Exception ex)
            {
                SRLogging.LogServiceCommunication("Price Index year cache refresh", ex);
            }
        }

        /// <summary>
        /// Same pattern as the yearly refresh, but over a window from 30 days ago to now, computed
        /// fresh on each tick.
        /// </summary>
        private void OnCacheSMUpdateCallback(object stateInfo)
        {
            try
            {
                var summaryReadData = new ReadData();
                foreach (var symbol in _symbols)
                {
                    var stockHRecord = summaryReadData.RetrieveStockHistoryRecordsOnDateRange(
                        symbol, DateTime.Now.AddDays(-30), DateTime.Now).ToList();

                    // The key carries no date, so each refresh overwrites the symbol's previous
                    // window.
                    var keyName = string.Format("{0}{1}", symbol, "-SM");

                    CachedItemsSM.AddOrUpdate(keyName, stockHRecord, (key, oldValue) => stockHRecord);
                }
            }
            catch (Exception ex)
            {
                SRLogging.LogServiceCommunication("Price Index month cache refresh", ex);
            }
        }

        /// <summary>
        /// The key is the symbol followed by the separator, which must be "-SY" and the year to match
        /// the stored keys. The result is null before the first refresh or for an unknown key.
        /// </summary>
        public List<StockHistoryRecordModel> GetCachedItemSY(string cacheKeyName, string keySeparator)
        {
            var keyName = string.Format("{0}{1}", cacheKeyName, keySeparator);
            List<StockHistoryRecordModel> myCachedObject;

            CachedItemsSY.TryGetValue(keyName, out myCachedObject);

            return myCachedObject;
        }

        /// <summary>
        /// To match a stored key, pass the symbol and "-SM"; the result is null before the monthly
        /// refresh has stored that symbol, or for an unknown key.
        /// </summary>
        public List<StockHistoryRecordModel> GetCachedItemSM(string cacheKeyName, string keySeparator)
        {
            var keyName = string.Format("{0}{1}", cacheKeyName, keySeparator);
            List<StockHistoryRecordModel> myCachedObject;

            CachedItemsSM.TryGetValue(keyName, out myCachedObject);

            return myCachedObject;
        }
    }
}
