/*
 * Loads a symbol's last eight quarter prices on a background worker and copies them into a model
 * the caller already holds. An entry in the shared QPDataCaching store is used first, and only a
 * miss reads the storage table. The caller sees the result only through changes to srQModel, since
 * nothing is returned.
 */
using DORDAREN.Modules.QuarterPrice.Util;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.StockRecord;
using System;
using System.Threading;

namespace DORDAREN.Modules.QuarterPrice.Service
{
    public class QPService 
    {
        #region local private variables

        private readonly BackgroundWorkerBase _backgroundWorker = new BackgroundWorkerBase();
        private readonly QPDataCaching _caching = new QPDataCaching();

        #endregion

        public void GetQuarterData(string symbol, SRQuarterDataModel srQModel)
        {
            _backgroundWorker.RunOnBackground(() =>
                                                  {
                                                      var qPData = new ReadQPData();
                                                      var retrievedData = _caching.GetCachedItem(symbol);
                                                      // A miss makes the cache return null, so the row is
                                                      // read from storage. That read result, which may
                                                      // itself be null, is not added to the cache here.
                                                      var cachedOrNew = retrievedData ?? qPData.RetrieveLastEightQuarterPrice(symbol);
                                                      ObjectToObjectConverter
                                                          .ConvertToBusinessObject(cachedOrNew, srQModel);
                                                  },
                                              null, new Random().Next(100), ThreadPriority.Normal);
        }

     }

       
}
