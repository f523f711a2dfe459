/*
 * Defines an Azure Table storage row describing one listed company. The two-argument constructor
 * files it under its exchange as partition key and its symbol as row key, so companies on one
 * exchange share a partition and a symbol must be unique within it. Every market figure is kept as
 * a string, so any parsing or formatting is left to the code that fills or reads the entity.
 */
using Microsoft.WindowsAzure.Storage.Table;

namespace StockRightMaintain.Entities
{
    public class CompanyEntity : TableEntity
    {
        private string _name;
        private string _symbol;
        private string _marketCap;
        private string _peRatio;
        private string _divYield;
        private string _fiftyTwowPriceChange;
        private string _percentChangeFromYearHigh;
        private string _percentChangeFromYearLow;
        private string _pegRatio;
        private string _percentChangeFromFiftyDayMovingAverage;
        private string _stockExchange;
        private string _percentChangeFromTwoHundredDayMovingAverage;

        public CompanyEntity(string stockExchange, string symbol)
        {
            StockExchange = stockExchange;
            Symbol = symbol;

            // The keys are copied only once here, so changing StockExchange or Symbol later does
            // not update PartitionKey or RowKey.
            PartitionKey = StockExchange;   //NASDAQ/NYSE
            RowKey = Symbol;
        }

        /// <summary>
        /// The table storage library needs a parameterless constructor to build instances when
        /// reading rows; the keys and fields then come from the stored entity.
        /// </summary>
        public CompanyEntity()
        {}

        public string Name { get => _name; set => _name = value; }
        public string Symbol { get => _symbol; set => _symbol = value; }
        public string MarketCap { get => _marketCap; set => _marketCap = value; }
        public string PERatio { get => _peRatio; set => _peRatio = value; }
        public string DivYieldPercent { get => _divYield; set => _divYield = value; }
        public string FiftyTwowPriceChangePercent { get => _fiftyTwowPriceChange; set => _fiftyTwowPriceChange = value; }
        public string PercentChangeFromYearHigh { get => _percentChangeFromYearHigh; set => _percentChangeFromYearHigh = value; }
        public string PercentChangeFromYearLow { get => _percentChangeFromYearLow; set => _percentChangeFromYearLow = value; }
        public string PegRatio { get => _pegRatio; set => _pegRatio = value; }
        public string PercentChangeFromFiftyDayMovingAverage { get => _percentChangeFromFiftyDayMovingAverage; set => _percentChangeFromFiftyDayMovingAverage = value; }
        public string StockExchange { get => _stockExchange; set => _stockExchange = value; }
        public string PercentChangeFromTwoHundredDayMovingAverage { get => _percentChangeFromTwoHundredDayMovingAverage; set => _percentChangeFromTwoHundredDayMovingAverage = value; }
    }
}
