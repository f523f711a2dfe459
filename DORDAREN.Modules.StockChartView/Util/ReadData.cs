using System.Collections.Generic;
using GARVILIX.Infrastructure.Model.Summary;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using System;
using System.Linq;
using System.Configuration;
using System.Globalization;

namespace DORDAREN.Modules.StockChartView.Util
{
    /// <summary>
    /// Queries the "StockHistoryRecord" table in cloud table storage.
    /// </summary>
    class ReadData
    {
        /// <summary>
        /// Fails when the class is created if the "StorageConnectionString" entry is missing from
        /// the config.
        /// </summary>
        readonly CloudStorageAccount _storageAccount = CloudStorageAccount.Parse(ConfigurationManager.ConnectionStrings["StorageConnectionString"].ConnectionString);
        const string _shtableName = "StockHistoryRecord";

        /// <summary>
        /// The dates are parsed with DateTime.Parse under the current culture, so pass strings such
        /// as ToShortDateString output. Only the partition filter and the filter on the two dates'
        /// years run in storage. The date range and Date sort run in memory. The query is deferred
        /// until the result is enumerated.
        /// </summary>
        public IEnumerable<StockHistoryRecordModel> RetrieveStockHistoryRecordsOnDateRange(string symbol, string lwDate, string hgDate)
        {
            // Create a table client.
            var tableClient = _storageAccount.CreateCloudTableClient();
            // Get a reference to the table.
            var shTable = tableClient.GetTableReference(_shtableName);

            // Define query to get items.
            TableQuery<StockHistoryRecordModel> stockQuery =
                (new TableQuery<StockHistoryRecordModel>()).Where(
                            TableQuery.CombineFilters(TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, symbol), TableOperators.And,
                                       TableQuery.CombineFilters(
                                           TableQuery.GenerateFilterCondition("Year", QueryComparisons.GreaterThanOrEqual, DateTime.Parse(lwDate).Year.ToString(CultureInfo.InvariantCulture)), TableOperators.And,
                                           TableQuery.GenerateFilterCondition("Year", QueryComparisons.LessThanOrEqual, DateTime.Parse(hgDate).Year.ToString(CultureInfo.InvariantCulture))))
                    );

            // Execute query - sort in ascending order based on the Column Date.
            return shTable.ExecuteQuery<StockHistoryRecordModel>(stockQuery)
                .Where(p => p.Date >= DateTime.Parse(lwDate) && p.Date <= DateTime.Parse(hgDate)).OrderBy(e=>e.Date);
        }
    }
}
