using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using DataWorkerRole.Entities;
using DataWorkerRole.ExternalData;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;

namespace DataWorkerRole
{
    /// <summary>
    /// Holds the fixed symbol list and fills five cloud tables from it. Each method opens its own
    /// table client, so the methods can be called in any order, but InsertQuarterData reads
    /// StockHistoryRecord and so only finds prices after InsertStockRecordTable has filled it.
    /// </summary>
    public class ManageStorage
    {
        // collections of years
        private readonly List<string> _years = new List<string> { "2013", "2012", "2011", "2010", "2009" };

        // Collections of symbols and stock exchanges are same fro both the tables
        private readonly NameValueCollection _symbols = new NameValueCollection {
                                                                                {"NasdaqNM", "AAPL"},
                                                                                {"NasdaqNM", "MSFT"},
                                                                                {"NasdaqNM", "INTC"},
                                                                                {"NasdaqNM", "YHOO"},
                                                                                {"NYSE", "IBM"},
                                                                                {"NYSE", "HPQ"},
                                                                                {"NasdaqNM", "ORCL"},
                                                                                {"NYSE", "SNE"},
                                                                                {"NasdaqNM", "GOOG"},
                                                                                {"NasdaqNM", "ADBE"},
                                                                                {"NYSE", "RHT"},
                                                                                {"NYSE", "SAP"},
                                                                                {"NasdaqNM", "DELL"}
                                                                            };


        /* Obtain my account information from configurations*/
        private readonly CloudStorageAccount _storageAccount = CloudStorageAccount.Parse(
                CloudConfigurationManager.GetSetting("StorageConnectionString"));

        // to get yahoo data
        private readonly YahooStockEngineCD _yahooCompanyData;

        // to get stock record data
        private readonly YahooStockEngineSR _yahooStockRecord;

       // constructor
        public ManageStorage()
        {
          
            _yahooCompanyData = new YahooStockEngineCD();
            _yahooStockRecord = new YahooStockEngineSR();
        }


        // to insert key features of the company with respect to a given stock exchange
        public void InsertCompanyDetailsTable()
        {

            // Create the table client. 
            CloudTableClient tableClient = _storageAccount.CreateCloudTableClient();

            // Create a cloud table object for the table.
            CloudTable companyDetailsStockRecord = tableClient.GetTableReference("DetailsStockRecord");
            foreach (string key in _symbols.AllKeys)     // loop for each stock exchange
            {
                // One batch per exchange, because every entity in a table batch has to share a
                // partition key. Here the key is the exchange name, and each exchange has fewer
                // than 100 symbols.
                TableBatchOperation batchOperation = new TableBatchOperation();
                foreach (string sym in _symbols.GetValues(key))
                {
                    // FetchCompanyDetails only returns once the service answers, so a batch is
                    // built from rows that are all filled in.
                    batchOperation.InsertOrReplace(_yahooCompanyData.FetchCompanyDetails(
                        new CompanyDetailsEntity(key, sym)));
                }
                companyDetailsStockRecord.ExecuteBatch(batchOperation);                 // Write all entities under single stock exchange
            }
        }

        // to insert essential features of the company below a given stock exchange
        public void InsertCompanyTable()
        {

            // Create the table client. 
            CloudTableClient tableClient = _storageAccount.CreateCloudTableClient();

            // Create a cloud table object for the table.
            CloudTable companyStockRecord = tableClient.GetTableReference("CompanyStockRecord");

            List<CompanyEntity> quote;

            foreach (string key in _symbols.AllKeys)      // loop for each stock exchange
            {
                TableBatchOperation batchOperation = new TableBatchOperation();
                quote = new List<CompanyEntity>();
                // All symbols of one exchange go into a single list, so FetchCompany can ask the
                // service for them in one request.
                quote.AddRange(_symbols.GetValues(key).Select(sym => new CompanyEntity(key, sym)));     // adding those companies whose stock exchange matchs
                // The entities in the list are filled in place, so the same objects are then added
                // to the batch; one the answer left unfilled is not, so its stored row stays.
                _yahooCompanyData.FetchCompany(quote);
                foreach (CompanyEntity entity in quote.Where(e => e.Name != null))
                {
                    batchOperation.InsertOrReplace(entity);
                }
                companyStockRecord.ExecuteBatch(batchOperation);
            }
        }

        // to insert records of our choice by starting from 2013 and going to 2009 in each of the given dates by finding historical price details present 
     //  in yahoo engine
        public void InsertStockRecordTable()
        {
            // Create the table client. 
            CloudTableClient tableClient = _storageAccount.CreateCloudTableClient();

            // Create a cloud table object for the table.
            CloudTable stockHistoryRecord = tableClient.GetTableReference("StockHistoryRecord");


            // Indexing the collection by position walks each exchange once, because Count is the
            // number of distinct keys: 2 here, not 13 symbols.
            for (int s = 0; s < _symbols.Count; s++) // for each stock exchange
            {
                foreach (string sym in _symbols.GetValues(s))    // for each company
                {
                    // The count runs on across all five years for one symbol and is passed into
                    // every FetchYear call, so each year starts where the previous one ended. It
                    // resets only when the next symbol begins.
                    int count = 0;                                  // to count the total no of days fetched for a company over all years
                    foreach (string year in _years)
                    {
                        TableBatchOperation batchOperation = new TableBatchOperation();

                        // A batch is sent once it holds 99 operations. The counter counts 0..98,
                        // and the entity is added before the check, so the 99th added entity
                        // triggers the send. For example, 252 rows give batches of 99, 99 and a
                        // remainder of 54.
                        int countFactorforTable = 0;                // to count no of records inserted in a table at any particular instance. Required because we can do
                                                                    // any action on only 100 rows in a table
                        foreach (StockHistoryRecordEntity entity in _yahooStockRecord.FetchYear(sym, year, count))
                        {
                            batchOperation.InsertOrReplace(entity);
                            if (countFactorforTable != 98)          // not equal to 98 because countFactorforTable starts at zero
                            {
                                countFactorforTable++;
                            }
                            else
                            {
                                stockHistoryRecord.ExecuteBatch(batchOperation);    // insert 99 records at a time
                                // A batch that has been executed is not reused, so a new one must
                                // be started before the next entity is added.
                                batchOperation = new TableBatchOperation();
                                countFactorforTable = 0;                // initialize again with zero
                            }
                            count++;                                    // keep on adding the total no of days
                        }
                        // Without this check the last rows of a year would be lost whenever its
                        // row count is not a multiple of 99. The check also avoids executing an
                        // empty batch when a year returns no rows.
                        if (batchOperation.Count > 0)
                            stockHistoryRecord.ExecuteBatch(batchOperation); //  write whatever is left. Rows count might not be a multiple of 99
                    }
                }
            }
        }


        // function used to insert details about avg price over last fiscal quaters for each company
        public void InsertQuarterData()
        {
            // Create the table client. 
            CloudTableClient tableClient = _storageAccount.CreateCloudTableClient();

            // Create a cloud table object for the table.
            CloudTable quarterPrice = tableClient.GetTableReference("QuarterPrice");

            // Create a cloud table object for the table.
            CloudTable stockHistoryTable = tableClient.GetTableReference("StockHistoryRecord");

            foreach (string key in _symbols.AllKeys)     // for each stock exchange
            {
                // The batch is per exchange, since QuarterPriceEntity is built with the exchange
                // as its first argument. All symbols of that exchange go into one write.
                TableBatchOperation batchOperation = new TableBatchOperation();
                foreach (string sym in _symbols.GetValues(key))     // for each company under a given key
                {
                    // retrive information from the company and query them on the basis of partition key

                    // QUERY THE STOCK RECORD BASED ON PARTITION KEY
                    TableQuery<StockHistoryRecordEntity> query =
                        new TableQuery<StockHistoryRecordEntity>().Where(TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, sym)); //quering on only Symbol

                    // The query is filtered on the symbol, because history rows are partitioned by
                    // symbol, not by exchange.
                    IEnumerable<StockHistoryRecordEntity> quote = stockHistoryTable.ExecuteQuery(query);        // get all the rows which match the above conditions and make
                                                                                                                // a generic list out of it
                    var entities = quote as IList<StockHistoryRecordEntity> ?? quote.ToList();  // where clause and avg do not work together. So we are splitting them into diffrent lines of code
                    // lets make 8 sets or 24 months

                    // get the prices from first 3 months
                    double? avgFirst3Months =
                        entities.Where(p => p.Date >= DateTime.Now.AddMonths(-3) && p.Date <= DateTime.Now)
                            .Average(p => (double?)p.Close);        // based on rows and close value, we are getting the average value

                    // Neighbouring windows share their edge instant, because both ends are
                    // inclusive. DateTime.Now is read again in every filter, so the edges drift
                    // slightly while the query runs.
                    double? avgSecond3Months =
                        entities.Where(p => p.Date >= DateTime.Now.AddMonths(-6) && p.Date <= DateTime.Now.AddMonths(-3))
                            .Average(p => (double?)p.Close);   

                    double? avgThird3Months =
                        entities.Where(p => p.Date >= DateTime.Now.AddMonths(-9) && p.Date <= DateTime.Now.AddMonths(-6))
                            .Average(p => (double?)p.Close);

                    double? avgFourth3Months =
                        entities.Where(p => p.Date >= DateTime.Now.AddMonths(-12) && p.Date <= DateTime.Now.AddMonths(-9))
                            .Average(p => (double?)p.Close);

                    double? avgFifth3Months =
                        entities.Where(p => p.Date >= DateTime.Now.AddMonths(-15) && p.Date <= DateTime.Now.AddMonths(-12))
                            .Average(p => (double?)p.Close);

                    double? avgSixth3Months =
                        entities.Where(p => p.Date >= DateTime.Now.AddMonths(-18) && p.Date <= DateTime.Now.AddMonths(-15))
                            .Average(p => (double?)p.Close);

                    double? avgSeventh3Months =
                        entities.Where(p => p.Date >= DateTime.Now.AddMonths(-21) && p.Date <= DateTime.Now.AddMonths(-18))
                            .Average(p => (double?)p.Close);

                    // The windows cover 24 months back from now, so a symbol needs history at
                    // least that deep. An empty window, for example when the history table is
                    // empty or a quarter holds no trading days, averages to null: no value stored.
                    double? avgEighth3Months =
                        entities.Where(p => p.Date >= DateTime.Now.AddMonths(-24) && p.Date <= DateTime.Now.AddMonths(-21))
                            .Average(p => (double?)p.Close);

                   // write all eight values to table
                    batchOperation.InsertOrReplace(new QuarterPriceEntity(key, sym)
                    {
                        LastQ = avgFirst3Months?.ToString(CultureInfo.InvariantCulture),
                        SecondLastQ = avgSecond3Months?.ToString(CultureInfo.InvariantCulture),
                        ThirdLastQ = avgThird3Months?.ToString(CultureInfo.InvariantCulture),
                        ForthLastQ = avgFourth3Months?.ToString(CultureInfo.InvariantCulture),
                        FifthLastQ = avgFifth3Months?.ToString(CultureInfo.InvariantCulture),
                        SixthLastQ = avgSixth3Months?.ToString(CultureInfo.InvariantCulture),
                        SeventhLastQ = avgSeventh3Months?.ToString(CultureInfo.InvariantCulture),
                        EighthLastQ = avgEighth3Months?.ToString(CultureInfo.InvariantCulture)
                    });
                }

                // One write per exchange stores the eight averages of each symbol, as
                // invariant-culture strings so the decimal point does not depend on the server
                // locale.
                quarterPrice.ExecuteBatch(batchOperation);

            }
        }

        // Functions used to save overall day record

        public void InsertDayRecordTable()
        {
            // Create the table client. 
            CloudTableClient tableClient = _storageAccount.CreateCloudTableClient();

            // Create a cloud table object for the table.
            CloudTable dayHistoryRecord = tableClient.GetTableReference("DayPriceChangeRecord");

            // Create a cloud table object for the table.
            CloudTable currentHistoryRecord = tableClient.GetTableReference("PriceChangeRecord");

            foreach (string exchange in _symbols.AllKeys)       // for each stock exchange
            {
                foreach (string sym in _symbols.GetValues(exchange))  // for each company
                {
                    // retrive information from the company and query them on the basis of partition key
                    TableQuery<CurrentPriceEntity> query =
                        new TableQuery<CurrentPriceEntity>().Where(
                            TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, sym)); // get rows with matching symbol value

                    // Rows come back ordered by partition and row key, not by Counter, so they are
                    // sorted here and the day records are written in counter order.
                    foreach ( // using a for each loop as lopping with unsorted records, gives problem. So explicitly loop by sorted values
                        CurrentPriceEntity currentPrice in currentHistoryRecord.ExecuteQuery(query).OrderBy(p => p.Counter))
                    {
                        // Each row is written on its own rather than in a batch. The day record is
                        // keyed by symbol and time, so the same time on a later run replaces the
                        // earlier row.
                        TableOperation replace = TableOperation.InsertOrReplace(
                            new DayPriceEntity(currentPrice.Symbol, currentPrice.Time)
                            {
                                Price = currentPrice.CurrentValue,
                                Counter = currentPrice.Counter,
                                Date = currentPrice.Date
                            }
                            );
                        dayHistoryRecord.Execute(replace);

                    }
                }
            }
        }

    }
}
