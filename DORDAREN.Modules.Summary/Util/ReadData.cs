/*
 * Reads stock history rows for one ticker symbol from the Azure table named by _shtableName, using
 * the storage account parsed from the StorageConnectionString setting. Both queries filter on the
 * server by PartitionKey (the symbol) and by a Year column compared as text, then sort the rows in
 * memory. The range query also trims by exact date on the client, because the server filter can
 * only narrow the rows to whole years.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using GARVILIX.Infrastructure.Model.Summary;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;

namespace DORDAREN.Modules.Summary.Util
{
    public class ReadData
    {
        /// <summary>
        /// This is parsed in the field initializer, so each ReadData instance reads the
        /// configuration when it is constructed; if the StorageConnectionString entry is absent,
        /// the indexer returns null and construction throws.
        /// </summary>
        protected readonly CloudStorageAccount _storageAccount = CloudStorageAccount.Parse(ConfigurationManager.ConnectionStrings["StorageConnectionString"].ConnectionString);
        private const string _shtableName = "StockHistoryRecord";

        public IEnumerable<StockHistoryRecordModel> RetrieveStockHistoryRecords(string symbol, int year)
        {
            //Creates the table service client
            var tableClient = _storageAccount.CreateCloudTableClient();

            CloudTable cloudTable = tableClient.GetTableReference(_shtableName);

            //Following code is used to focus only on particular year stock history
            //-------------------------------
            var filter = TableQuery.CombineFilters(TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, symbol), TableOperators.And,
                TableQuery.GenerateFilterCondition("Year", QueryComparisons.Equal, year.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            //-------------------------------

            //Creates the query
            var query = new TableQuery<StockHistoryRecordModel>().Where(filter);

            //Executes the query
            var result = cloudTable.ExecuteQuery(query);
            // The year is matched as invariant text, so 2013 becomes "2013". OrderBy buffers every
            // returned row when the sequence is first enumerated and then yields them by Date,
            // oldest first.
            return result.OrderBy(p => p.Date);
        }

        public IEnumerable<StockHistoryRecordModel> RetrieveStockHistoryRecordsOnDateRange(string symbol, System.DateTime lwDate, System.DateTime hgDate)
        {
            //Creates the table service client
            var tableClient = _storageAccount.CreateCloudTableClient();

            CloudTable cloudTable = tableClient.GetTableReference(_shtableName);

            //Following code is used to focus only on the stock history of the requested years
            //-------------------------------
            var filter = TableQuery.CombineFilters(TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, symbol), TableOperators.And,
                TableQuery.CombineFilters(
                    TableQuery.GenerateFilterCondition("Year", QueryComparisons.GreaterThanOrEqual, lwDate.Year.ToString(CultureInfo.InvariantCulture)), TableOperators.And,
                    TableQuery.GenerateFilterCondition("Year", QueryComparisons.LessThanOrEqual, hgDate.Year.ToString(CultureInfo.InvariantCulture))));


            //Creates the query
            var query = new TableQuery<StockHistoryRecordModel>().Where(filter);

            //Executes the query
            var result = cloudTable.ExecuteQuery(query).Where(p => p.Date >= lwDate && p.Date <= hgDate);
            // Example: lwDate 2012-06-15 and hgDate 2013-02-01 make the server return every 2012
            // and 2013 row, and the Where keeps June 15, 2012 through February 1, 2013, both ends
            // inclusive. The text comparison of Year orders four-digit years the same way numbers
            // would.
            return result.OrderBy(e => e.RowKey);
        }
    }
}
