/*
 * Defines an Azure Table row for one price reading, partitioned by stock symbol and keyed by the
 * time string. A reading with a new time adds a row for that symbol, while one with an existing
 * time replaces that row when written with insert-or-update. Apart from the integer Counter, every
 * value is stored as a string.
 */
using Microsoft.WindowsAzure.Storage.Table;

namespace StockRightMaintain.Entities
{
    public class CurrentPriceEntity : TableEntity
    {
        private string _symbol;
        private string _date;
        private string _time;
        private string _change;
        private string _currentValue;
        private string _prevValue;
        private int _counter;
        private string _price;

        public CurrentPriceEntity()
        {}

        //Metodele InsertOrUpdate au nevoie de PartitionKey,RowKey ca si constructor.
        //Ele sunt reprezentati de Symbol,Time(ora care se afla pe site-ul MarketWatch)
        public CurrentPriceEntity(string symbol, string time)
        {
            Symbol = symbol;
            Time = time;

            PartitionKey = symbol;   //Symbol
            // Two readings with the same symbol and time string land on the same row, so Time must
            // differ between readings to keep them apart.
            RowKey = time;            //Time
        }

        public string Symbol { get => _symbol; set => _symbol = value; }
        public string Date { get => _date; set => _date = value; }
        public string Time { get => _time; set => _time = value; }
        public string Change { get => _change; set => _change = value; }
        public string CurrentValue { get => _currentValue; set => _currentValue = value; }
        public string PrevValue { get => _prevValue; set => _prevValue = value; }
        public int Counter { get => _counter; set => _counter = value; }
        public string Price { get => _price; set => _price = value; }
    }
}
