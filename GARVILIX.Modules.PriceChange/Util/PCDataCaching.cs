using System;
using System.Collections.Concurrent;
using System.Threading;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Logging;
using GARVILIX.Infrastructure.Model.Company;

namespace GARVILIX.Modules.PriceChange.Util
{
    public class PCDataCaching
    {
        #region fields

        /// <summary>
        /// Static, so every PCDataCaching instance, and so every view's service, shares one cache.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CompanyDetailsModel> CachedItems =
                                                     new ConcurrentDictionary<string, CompanyDetailsModel>();

        private static Timer _stockPricePrUpdateTimer;
        #endregion

        public PCDataCaching()
        {
            if (_stockPricePrUpdateTimer == null)
              _stockPricePrUpdateTimer = new Timer(OnCachePRUpdateCallback, null, 8000, 43200000);
        }

        private void OnCachePRUpdateCallback(object stateInfo)
        {
            try
            {
                var readPCData = new ReadPCData();

                //loop thru symbols and make call to data table and update all the data objects
                foreach(var symbol in ExchangeSymbol.Symbols)
                {
                  var detailsRecord = readPCData.RetrieveCompanyDetailsTableRecords(symbol);
                  // Every symbol is fetched one by one on the timer thread; an exception from one
                  // fetch ends that pass for the remaining symbols, and the next pass reads again.
                  CachedItems.AddOrUpdate(symbol, detailsRecord, (key, oldValue) => detailsRecord);   
                }
            }
            catch (Exception ex)
            {
                SRLogging.LogServiceCommunication("Price change cache refresh", ex);
            }
        }

        public CompanyDetailsModel GetCachedItem(string cacheKeyName)
        {
            CompanyDetailsModel cacheItem;
            CachedItems.TryGetValue(cacheKeyName, out cacheItem);
            return cacheItem;
        }
    }
}
