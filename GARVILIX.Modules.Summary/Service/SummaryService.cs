/*
 * Loads stock price records for one symbol into a collection the caller supplies, then runs the
 * record-added callback and, after it, the UI-update callback. Month and year requests try the
 * cache first and use the reader only when the cache returns null. Range, live and day requests
 * always go to the reader. Records are only appended here, so the caller must empty the collection
 * before a new request if old points should go.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.Summary;
using GARVILIX.Modules.Summary.Util;

namespace GARVILIX.Modules.Summary.Service
{
    public class SummaryService
    {
        #region Fields
        private readonly BackgroundWorkerBase _backgroundWorker = new BackgroundWorkerBase();
        private readonly SummaryDataCaching _caching;
        private readonly ReadSummaryData _rd = new ReadSummaryData();
        #endregion

        #region Constructors

        public SummaryService()
        {
            _caching=new SummaryDataCaching();
        }
        #endregion

       
        #region Public Method

        public void GetRecordOnRange(string symbol, DateTime lwDate, DateTime upDate, ObservableCollection<StockHistoryRecordModel> priceRecord, Action updateUIAction, Action addRecordAction)
        {
            _rd.RetrieveStockHistoryRecordsOnDateRange(symbol, lwDate, upDate).ToList().ForEach(priceRecord.Add);
            addRecordAction();
            updateUIAction();
        }
        public void GetRecordOnMonth(string symbol, ObservableCollection<StockHistoryRecordModel> priceRecord, Action updateUIAction, Action addRecordAction)
        {
            // The month lookup passes the fixed suffix "-SM" with no date in it. On a miss it
            // reads the last 30 days up to now, and those records are not put into the cache here.
            var foundRecords = _caching.GetCachedItemSM(symbol, "-SM");
            if (foundRecords == null)
            {
                _rd.RetrieveStockHistoryRecordsOnDateRange(symbol, DateTime.Now.AddDays(-30), DateTime.Now).ToList().
                    ForEach(priceRecord.Add);
            }
            else
                foundRecords.ForEach(priceRecord.Add);
            addRecordAction();
            updateUIAction();
        }

        public void GetRecordOnYear(string symbol, int year, ObservableCollection<StockHistoryRecordModel> priceRecord, Action updateUIAction, Action addRecordAction)
        {
            // Year data is cached under its own key for each year, separate from the month data.
            var foundRecords = _caching.GetCachedItemSY(symbol, "-SY" + year);

            if (foundRecords == null)
            {
                _rd.RetrieveStockHistoryRecords(symbol, year).ToList().
                    ForEach(priceRecord.Add);
            }
            else
                foundRecords.ForEach(priceRecord.Add);
            addRecordAction();
            updateUIAction();
        }
        public void GetCurrentRecord(string symbol, ObservableCollection<SPriceChangeModel> priceRecord, Action updateUIAction, Action addRecordAction)
        {
            // Live price-change records go into their own model type, separate from the history
            // records used by the other requests.
            _rd.RetrievePriceChangedRecords(symbol).ToList().ForEach(priceRecord.Add);

            addRecordAction();
          
            updateUIAction();
        }

        public void GetDayRecord(string symbol, ObservableCollection<StockHistoryRecordModel> priceRecord, Action updateUIAction, Action addRecordAction)
        {
            var allRecords = _rd.RetrieveDayPriceRecords(symbol).ToList();
            // Keeps every 15th record, starting at the first: 40 records keep indexes 0, 15 and
            // 30, so three points. Date arrives as text and DateTime.Parse reads it with the
            // current culture, so an unparsable value throws before the callbacks run.
            for (var i = 0; i < allRecords.Count(); i += 15)
            {
                priceRecord.Add(new StockHistoryRecordModel
                {
                    Price = allRecords[i].Price,
                    Symbol = allRecords[i].Symbol,
                    Date = DateTime.Parse(allRecords[i].Date),
                    Counter = allRecords[i].Counter
                });
            }
            addRecordAction();
          
            updateUIAction();
        }
        #endregion
      
    }
}
