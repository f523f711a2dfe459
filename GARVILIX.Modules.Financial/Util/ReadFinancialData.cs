/*
 * Reads one symbol's stock history records between two dates from Azure Table storage. The query
 * narrows rows on the server by partition key, which holds the symbol, and by year. The results
 * are then filtered to the exact dates and sorted by ascending date.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using GARVILIX.Infrastructure.Model.Summary;

namespace GARVILIX.Modules.Financial.Util
{
    class ReadFinancialData
    {
        /// <summary>
        /// The account is parsed when the object is built, so a missing or malformed connection
        /// string makes construction fail.
        /// </summary>
        private readonly CloudStorageAccount _storageAccount = CloudStorageAccount.Parse(
                ConfigurationManager.ConnectionStrings["StorageConnectionString"].ConnectionString);

        const String _shtableName = "StockHistoryRecord";

        /// <summary>
        /// Both dates arrive as strings and are parsed with the current culture, which matches the
        /// ToShortDateString output that callers pass.
        /// </summary>
        public IEnumerable<StockHistoryRecordModel> RetrieveStockHistoryRecordsOnDateRange(string symbol, string lwDate, string hgDate)
        {
            var tableClient = _storageAccount.CreateCloudTableClient();
            var table = tableClient.GetTableReference(_shtableName);

            // Years are compared as strings, which orders correctly for four-digit years; for
            // example, 15 Dec 2023 to 14 Jan 2024 matches Year "2023" through "2024".
            var rangeQuery = new TableQuery<StockHistoryRecordModel>().Where(TableQuery.CombineFilters(
                           TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, symbol), TableOperators.And,
                            TableQuery.CombineFilters(
                                TableQuery.GenerateFilterCondition("Year", QueryComparisons.GreaterThanOrEqual, DateTime.Parse(lwDate).Year.ToString(CultureInfo.InvariantCulture)), TableOperators.And,
                                TableQuery.GenerateFilterCondition("Year", QueryComparisons.LessThanOrEqual, DateTime.Parse(hgDate).Year.ToString(CultureInfo.InvariantCulture)))));

            // The date range is applied in memory after the partition query, so every row for the
            // symbol in the years of the two dates is downloaded before filtering.
            return table.ExecuteQuery(rangeQuery)
                .Where(p => p.Date >= DateTime.Parse(lwDate) &&
                            p.Date <= DateTime.Parse(hgDate)).OrderBy(e => e.Date);
        }
    }
}
