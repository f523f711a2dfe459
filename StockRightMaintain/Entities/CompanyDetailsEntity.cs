/*
 * Holds one company's quote and fundamentals data as a row in an Azure table, with every value
 * kept as a public string property that the table SDK writes as its own column. The two-argument
 * constructor fixes the row's identity: the exchange becomes the partition key and the symbol the
 * row key. Each exchange-and-symbol pair therefore maps to a single row, and all companies on one
 * exchange share a partition.
 */
namespace StockRightMaintain.Entities
{
    using Microsoft.WindowsAzure.Storage.Table;

    public class CompanyDetailsEntity : TableEntity
    {
        #region Constructor

        public CompanyDetailsEntity(string stockExchange, string symbol)
        {
            this.StockExchange = stockExchange;
            this.Symbol = symbol;
            // The keys are copied only once, here, so assigning StockExchange or Symbol later
            // leaves PartitionKey and RowKey unchanged; for example, exchange "X" and symbol "ABC"
            // give PartitionKey "X" and RowKey "ABC".
            this.PartitionKey = this.StockExchange;
            this.RowKey = this.Symbol;
        }

        /// <summary>
        /// The table SDK needs a parameterless constructor to build entities when it reads rows,
        /// and then fills in the keys and properties from the stored data.
        /// </summary>
        public CompanyDetailsEntity()
        {
        }

        #endregion

        #region Properties

        public string Name { get; set; }

        public string Symbol { get; set; }

        public string Change { get; set; }

        public string ChangePercent { get; set; }

        public string Price { get; set; }

        public string DailyLow { get; set; }

        public string DailyHigh { get; set; }

        public string YearlyLow { get; set; }

        public string YearlyHigh { get; set; }

        public string Ask { get; set; }

        public string Bid { get; set; }

        public string FiftydayMovingAverage { get; set; }

        public string BookValue { get; set; }

        public string DividendShare { get; set; }

        public string ChangeFromYearHigh { get; set; }

        public string ChangeFromYearLow { get; set; }

        public string TwoHunderedDayMovingAverage { get; set; }

        public string ChangeFromTwoHundredDayMovingAverage { get; set; }

        public string Open { get; set; }

        public string PriceSales { get; set; }

        public string PriceBook { get; set; }

        public string ExDividendDate { get; set; }

        public string DividendPayDate { get; set; }

        public string EpsEstimateCurrentYear { get; set; }

        public string EpsEstimateNextYear { get; set; }

        public string ShortRatio { get; set; }

        public string OneYearPriceTarget { get; set; }

        public string Volume { get; set; }

        public string StockExchange { get; set; }

        public string LastUpdated { get; set; }

        public string PreviousClose { get; set; }

        public string LastTradePrice { get; set; }

        public string LastTradedTime { get; set; }

        public string LastTradedDate { get; set; }

        public string AverageDailyVolume { get; set; }

        #endregion
    }
}
