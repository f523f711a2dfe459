using Microsoft.WindowsAzure.Storage.Table;

namespace DataWorkerRole.Entities
{
    /// <summary>
    /// Row of table DayPriceChangeRecord: one quote of the day, copied from PriceChangeRecord.
    /// </summary>
    public class DayPriceEntity : TableEntity
    {
        public DayPriceEntity()
        {
        }

        public DayPriceEntity(string symbol, string time)
        {
            Symbol = symbol;
            Time = time;
            // Keyed like CurrentPriceEntity: symbol is the partition key, time the row key.
            this.PartitionKey = symbol;
            this.RowKey = time;
        }

        public string Symbol { get; set; }

        public string Time { get; set; }

        public string Date { get; set; }

        public string Price { get; set; }

        public int Counter { get; set; }
    }
}
