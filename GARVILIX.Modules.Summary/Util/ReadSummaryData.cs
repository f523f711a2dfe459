namespace GARVILIX.Modules.Summary.Util
{
  using System.Collections.Generic;
  using System.Linq;

  using DORDAREN.Modules.Summary.Util;
  using GARVILIX.Infrastructure.Model.Summary;
  using Microsoft.WindowsAzure.Storage.Table;

  /// <summary>
  ///   The summary's reader: the stock history reads of ReadData, plus the live price rows
  ///   (PriceChangeRecord) and the day's price rows (DayPriceChangeRecord) of one symbol, the
  ///   partition key, in Counter order.
  /// </summary>
  public class ReadSummaryData : ReadData
  {
    public IEnumerable<SPriceChangeModel> RetrievePriceChangedRecords(string symbol)
    {
      var cloudTable = _storageAccount.CreateCloudTableClient().GetTableReference("PriceChangeRecord");
      var query = new TableQuery<SPriceChangeModel>().Where(
        TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, symbol));
      return cloudTable.ExecuteQuery(query).OrderBy(p => p.Counter);
    }

    public IEnumerable<SDayPriceModel> RetrieveDayPriceRecords(string symbol)
    {
      var cloudTable = _storageAccount.CreateCloudTableClient().GetTableReference("DayPriceChangeRecord");
      var query = new TableQuery<SDayPriceModel>().Where(
        TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, symbol));
      return cloudTable.ExecuteQuery(query).OrderBy(p => p.Counter);
    }
  }
}
