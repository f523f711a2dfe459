namespace GARVILIX.Modules.Summary.Util
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;

using GARVILIX.Infrastructure.Helper;
  using GARVILIX.Infrastructure.Model.Summary;
  using GARVILIX.Infrastructure.Logging;

  /// <summary>
  ///   The summary data caching.
  /// </summary>
  public class SummaryDataCaching
  {
    /// <summary>
    ///   The cache of last year's stock history records.
    /// </summary>
    private static readonly ConcurrentDictionary<string, List<StockHistoryRecordModel>> CachedItemsSY =
      new ConcurrentDictionary<string, List<StockHistoryRecordModel>>();

    /// <summary>
    ///   The cache of the last month's stock history records.
    /// </summary>
    private static readonly ConcurrentDictionary<string, List<StockHistoryRecordModel>> CachedItemsSM =
      new ConcurrentDictionary<string, List<StockHistoryRecordModel>>();

    /// <summary>
    ///   The _stockPriceSMUpdateTimer.
    /// </summary>
    private static Timer _stockPriceSMUpdateTimer;

    /// <summary>
    ///   The _stockPriceSYUpdateTimer.
    /// </summary>
    private static Timer _stockPriceSYUpdateTimer;

    /// <summary>
    ///   Initializes a new instance of the <see cref="SummaryDataCaching" /> class.
    /// </summary>
    public SummaryDataCaching()
    {
      if (_stockPriceSYUpdateTimer == null)
      {
        // Loads last year's history two seconds after construction, then every twelve hours (12 *
        // 60 * 60 * 1000 = 43,200,000 ms); the first instance starts the timers all instances share.
        _stockPriceSYUpdateTimer = new Timer(this.OnCacheSyUpdate, null, 2000, 12 * 60 * 60 * 1000);
      }

      if (_stockPriceSMUpdateTimer == null)
      {
        // Starts one second after the yearly load so the two refreshes do not begin together; also
        // repeats every twelve hours.
        _stockPriceSMUpdateTimer = new Timer(this.OnCacheSMUpdate, null, 3000, 12 * 60 * 60 * 1000);
      }
    }

    /// <summary>
    /// The on cache sy update.
    /// </summary>
    /// <param name="stateInfo">
    /// The state info.
    /// </param>
    private void OnCacheSyUpdate(object stateInfo)
    {
      try
      {
        var summaryRetriever = new ReadSummaryData();
        // Fetches the full previous calendar year, so a call in 2014 caches 2013, not the last
        // twelve months.
        var year = DateTime.Now.Year - 1;

        foreach (var item in ExchangeSymbol.Symbols)
        {
          var stockHRecord = summaryRetriever.RetrieveStockHistoryRecords(item, year).ToList();

          var cacheKeyName = string.Format("{0}{1}{2}", item, "-SY", year);
          // Replaces the whole list for the key, so readers see either the old list or the new one,
          // never a partly filled one.
          CachedItemsSY.AddOrUpdate(cacheKeyName, stockHRecord, (key, oldValue) => stockHRecord);
        }
      }
      catch (Exception ex)
      {
        SRLogging.LogServiceCommunication("Summary year cache refresh", ex);
      }
    }

    /// <summary>
    /// The on cache SM update.
    /// </summary>
    /// <param name="stateInfo">
    /// The state info.
    /// </param>
    private void OnCacheSMUpdate(object stateInfo)
    {
      try
      {
        var summaryRetriever = new ReadSummaryData();

        foreach (var item in ExchangeSymbol.Symbols)
        {
          // Covers a rolling thirty days ending now, measured from when the timer fires.
          var stockHRecord = summaryRetriever.RetrieveStockHistoryRecordsOnDateRange(item, DateTime.Now.AddDays(-30), DateTime.Now).ToList();

          var cacheKeyName = string.Format("{0}{1}", item, "-SM");
           CachedItemsSM.AddOrUpdate(cacheKeyName, stockHRecord, (key, oldValue) => stockHRecord);
        }
      }
      catch (Exception ex)
      {
        SRLogging.LogServiceCommunication("Summary month cache refresh", ex);
      }
    }

    /// <summary>
    /// The get cached item sy.
    /// </summary>
    /// <param name="cacheKeyName">
    /// The cache key name.
    /// </param>
    /// <param name="keySeparator">
    /// The key separator.
    /// </param>
    /// <returns>
    /// The <see cref="List{StockHistoryRecordModel}"/>.
    /// </returns>
    public List<StockHistoryRecordModel> GetCachedItemSY(string cacheKeyName, string keySeparator)
    {
      // Callers must pass the same suffix the loader used ("-SY" and the year) or the lookup misses.
      var mapKey = string.Format("{0}{1}", cacheKeyName, keySeparator);

      List<StockHistoryRecordModel> cacheValues;
      CachedItemsSY.TryGetValue(mapKey, out cacheValues);

      // Null until the first refresh has stored this symbol, or when the key is unknown.
      return cacheValues;
    }

    /// <summary>
    /// The get cached item sm.
    /// </summary>
    /// <param name="cacheKeyName">
    /// The cache key name.
    /// </param>
    /// <param name="keySeparator">
    /// The key separator.
    /// </param>
    /// <returns>
    /// The <see cref="List{StockHistoryRecordModel}"/>.
    /// </returns>
    public List<StockHistoryRecordModel> GetCachedItemSM(string cacheKeyName, string keySeparator)
    {
      // Callers must pass "-SM" to match the keys stored by the monthly refresh.
      var mapKey = string.Format("{0}{1}", cacheKeyName, keySeparator);

      List<StockHistoryRecordModel> cacheValues;
      CachedItemsSM.TryGetValue(mapKey, out cacheValues);

      // Null before the first monthly refresh finishes or for an unknown symbol.
      return cacheValues;
    }
  }
}
