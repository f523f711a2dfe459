/*
 * Stores eight quarterly values for one stock, from LastQ back to EighthLastQ, as strings in an
 * Azure table row. The row is keyed like the company details, with the exchange as partition key
 * and the symbol as row key.
 */
namespace StockRightMaintain.Entities
{
    using Microsoft.WindowsAzure.Storage.Table;

    public class QuarterPriceEntity : TableEntity
    {
        #region Constructor

        public QuarterPriceEntity(string stockExchange, string symbol)
        {
            this.StockExchange = stockExchange;
            this.Symbol = symbol;
            this.PartitionKey = this.StockExchange;
            this.RowKey = this.Symbol;
        }

        /// <summary>
        /// The table SDK uses this when it reads rows, and the keys then come from the stored
        /// entity.
        /// </summary>
        public QuarterPriceEntity()
        {
        }

        #endregion

        #region Properties

        public string StockExchange { get; set; }

        public string Symbol { get; set; }

        public string LastQ { get; set; }

        public string SecondLastQ { get; set; }

        public string ThirdLastQ { get; set; }

        public string ForthLastQ { get; set; }

        public string FifthLastQ { get; set; }

        public string SixthLastQ { get; set; }

        public string SeventhLastQ { get; set; }

        public string EighthLastQ { get; set; }

        #endregion
    }
}
